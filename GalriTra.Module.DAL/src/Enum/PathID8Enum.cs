/*
 * Indexes thirty-two channels in blocks of eight: Up 0 to 7, Dn 8 to 15, UpEcho 16 to 23 and
 * DnEcho 24 to 31. Member n is the block start plus n minus 1, so DnEcho5 is 24 + 4 = 28. Dn1 is 8
 * here but 4 in PathID4Enum and 6 in PathID6Enum.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum PathID8Enum
    {
        Up1 = 0,
        Up2 = 1,
        Up3 = 2,
        Up4 = 3,
        Up5 = 4,
        Up6 = 5,
        Up7 = 6,
        Up8 = 7,
        Dn1 = 8,
        Dn2 = 9,
        Dn3 = 10,
        Dn4 = 11,
        Dn5 = 12,
        Dn6 = 13,
        Dn7 = 14,
        Dn8 = 15,
        UpEcho1 = 16,
        UpEcho2 = 17,
        UpEcho3 = 18,
        UpEcho4 = 19,
        UpEcho5 = 20,
        UpEcho6 = 21,
        UpEcho7 = 22,
        UpEcho8 = 23,
        DnEcho1 = 24,
        DnEcho2 = 25,
        DnEcho3 = 26,
        DnEcho4 = 27,
        DnEcho5 = 28,
        DnEcho6 = 29,
        DnEcho7 = 30,
        DnEcho8 = 31
    }
}
