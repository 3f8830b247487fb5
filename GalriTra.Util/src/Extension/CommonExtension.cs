/*
 * A null test callable as a method on any value.
 */
namespace GalriTra.Util.Extension
{
    public static class CommonExtension
    {
        public static bool IsNull(this object value)
        {
            return value == null;
        }
    }
}
