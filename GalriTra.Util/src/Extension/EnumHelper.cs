using GalriTra.Util.Common;
using System;
using System.ComponentModel;
using System.Reflection;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// Texts and order of enum members.
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// The member's [Description] (a display text or a resource key), or its name when it has
        /// none, as for a combination of flags.
        /// </summary>
        public static string GetEnumDescription<T>(this T value) where T : Enum
        {
            return GetField(value)?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// The member's [MyDescription] string (for DeviceModelEnum a comma-separated data row),
        /// or its name when it has none.
        /// </summary>
        public static string GetEnumMyDescription<T>(this T value) where T : Enum
        {
            return GetField(value)?.GetCustomAttribute<MyDescriptionAttribute>()?.Description ?? value.ToString();
        }

        /// <summary>
        /// The member with the next larger value; the largest is followed by the smallest.
        /// </summary>
        public static T Next<T>(this T value) where T : struct, Enum
        {
            T[] values = Enum.GetValues<T>();
            return values[(Array.IndexOf(values, value) + 1) % values.Length];
        }

        private static FieldInfo GetField(Enum value)
        {
            return value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
        }
    }
}
