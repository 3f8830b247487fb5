using System;
using System.ComponentModel;
using System.Reflection;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// [Description] texts of enum values and of types.
    /// </summary>
    public static class DescriptionExtension
    {
        /// <summary>
        /// For an enum value its member's [Description] (see EnumHelper.GetEnumDescription);
        /// any other value gives its ToString().
        /// </summary>
        public static string GetDescription(this object value)
        {
            return value is Enum enumValue ? enumValue.GetEnumDescription() : value?.ToString();
        }

        /// <summary>
        /// The [Description] on the type itself (e.g. the mask enums name their config property
        /// so), or the type's name when it has none.
        /// </summary>
        public static string GetDescription(this Type type)
        {
            return type.GetCustomAttribute<DescriptionAttribute>()?.Description ?? type.Name;
        }
    }
}
