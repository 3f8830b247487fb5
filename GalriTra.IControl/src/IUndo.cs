/*
 * An action DoActionManager can revert; when CanUndo returns false, the manager discards it.
 */
namespace GalriTra.IControl
{
    public interface IUndo
    {
        void Undo();
        bool CanUndo();
    }
}
