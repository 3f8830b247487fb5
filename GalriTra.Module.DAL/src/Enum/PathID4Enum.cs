/*
 * Indexes sixteen channels in blocks of four: Up 0 to 3, Dn 4 to 7, UpEcho 8 to 11 and DnEcho 12
 * to 15. For example, DnEcho2 is 12 + 1 = 13.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum PathID4Enum
    {
        Up1 = 0,
        Up2 = 1,
        Up3 = 2,
        Up4 = 3,
        Dn1 = 4,
        Dn2 = 5,
        Dn3 = 6,
        Dn4 = 7,
        UpEcho1 = 8,
        UpEcho2 = 9,
        UpEcho3 = 10,
        UpEcho4 = 11,
        DnEcho1 = 12,
        DnEcho2 = 13,
        DnEcho3 = 14,
        DnEcho4 = 15
    }
}
