using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace GalriTra.Util.Extension
{
    public static class CollectionExtension
    {
        /// <summary>
        /// The values comma-separated in invariant culture, e.g. "1.5,2,80" (a per-path array in
        /// one Excel cell or message); null gives "".
        /// </summary>
        public static string ToArrayString<T>(this IEnumerable<T> values)
        {
            return values == null ? "" : string.Join(",", values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// True when each value is larger than the one before (strictly ascending).
        /// </summary>
        public static bool IsSortLarge(this List<float> values)
        {
            for (int i = 1; i < values.Count; i++)
            {
                if (values[i] <= values[i - 1])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds the items one by one, so an ObservableCollection reports each.
        /// </summary>
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> items)
        {
            return new ObservableCollection<T>(items);
        }
    }
}
