/*
 * Eight path identifiers, Path1 to Path8, each numbered one below its path number, from 0 to 7.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum PathID
    {
        Path1,
        Path2,
        Path3,
        Path4,
        Path5,
        Path6,
        Path7,
        Path8
    }
}
