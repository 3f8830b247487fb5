/*
 * An action DoActionManager can reapply; CanRedo decides whether it is still eligible.
 */
namespace GalriTra.IControl
{
    /// <summary>
    /// 重做动作
    /// </summary>
    public  interface IRedo
    {
        void Redo();
        bool CanRedo();
    }
}
