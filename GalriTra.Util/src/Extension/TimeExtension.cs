using System;

namespace GalriTra.Util.Extension
{
    public static class TimeExtension
    {
        /// <summary>
        /// The time as digits down to the millisecond, e.g. "20240305142307015": a record ID and
        /// a file-name suffix that sorts by time.
        /// </summary>
        public static string GetTimeID(this DateTime time)
        {
            return time.ToString("yyyyMMddHHmmssfff");
        }
    }
}
