/*
 * Declares a single parameterless Changed callback.
 */
namespace GalriTra.IControl
{
    public interface IStepChanged
    {
        void Changed();
    }
}
