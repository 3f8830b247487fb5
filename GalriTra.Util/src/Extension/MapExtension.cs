using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GalriTra.Util.Extension
{
    /// <summary>
    /// Copies between database rows (DAO items) and models by property name.
    /// </summary>
    public static class MapExtension
    {
        /// <summary>
        /// A new TD whose public settable properties take the values of the TS properties of the
        /// same name: as they are where the type allows, an enum from its name in a string
        /// (DeviceItem.Model holds DeviceInfoModel.Model so) and a string from an enum. Other
        /// properties keep their defaults. A null source gives null.
        /// </summary>
        public static TD MapTo<TS, TD>(this TS source) where TD : new()
        {
            if (source == null)
            {
                return default;
            }
            var result = new TD();
            PropertyInfo[] sourceProperties = typeof(TS).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo target in typeof(TD).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (target.SetMethod == null || !target.SetMethod.IsPublic || target.GetIndexParameters().Length > 0)
                {
                    continue;
                }
                PropertyInfo from = sourceProperties.FirstOrDefault(p => p.Name == target.Name && p.GetMethod != null && p.GetMethod.IsPublic && p.GetIndexParameters().Length == 0);
                if (from == null)
                {
                    continue;
                }
                object value = from.GetValue(source);
                Type targetType = target.PropertyType;
                if (value == null ? !targetType.IsValueType || Nullable.GetUnderlyingType(targetType) != null : targetType.IsInstanceOfType(value))
                {
                    target.SetValue(result, value);
                }
                else if (targetType.IsEnum && value is string name && Enum.TryParse(targetType, name, out object enumValue))
                {
                    target.SetValue(result, enumValue);
                }
                else if (targetType == typeof(string) && value is Enum)
                {
                    target.SetValue(result, value.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// MapTo of every item, read at once (so a query runs before its context is disposed).
        /// </summary>
        public static List<TD> MapToList<TS, TD>(this IEnumerable<TS> source) where TD : new()
        {
            return source.Select(item => item.MapTo<TS, TD>()).ToList();
        }
    }
}
