/*
 * Two unit systems, Metric as 0 and Imperial as 1, with no Description attributes.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum UnitSystemEnum
    {
        Metric,
        Imperial,
    }
}
