/*
 * Indexes twenty-four channels in blocks of six: Up 0 to 5, Dn 6 to 11, UpEcho 12 to 17 and DnEcho
 * 18 to 23. Member n of a block is the block start plus n minus 1, so DnEcho3 is 18 + 2 = 20.
 */
namespace GalriTra.Module.DAL.Enum
{
    public enum PathID6Enum
    {
        Up1 = 0,
        Up2 = 1,
        Up3 = 2,
        Up4 = 3,
        Up5 = 4,
        Up6 = 5,
        Dn1 = 6,
        Dn2 = 7,
        Dn3 = 8,
        Dn4 = 9,
        Dn5 = 10,
        Dn6 = 11,
        UpEcho1 = 12,
        UpEcho2 = 13,
        UpEcho3 = 14,
        UpEcho4 = 15,
        UpEcho5 = 16,
        UpEcho6 = 17,
        DnEcho1 = 18,
        DnEcho2 = 19,
        DnEcho3 = 20,
        DnEcho4 = 21,
        DnEcho5 = 22,
        DnEcho6 = 23
    }
}
