using GalriTra.Module.DAL.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalriTra.Module.DAL.HTTPModel
{
    /// <summary>
    /// Cloud alarm entry pairing a timestamp with the alarm.
    /// </summary>
    public class CloudAlarmLogWithTime
    {
        /// <summary>
        /// When the cloud stored the alarm (Unix ms).
        /// </summary>
        public long ts { get; set; }
        public AlarmModel value { get; set; }
    }
}
