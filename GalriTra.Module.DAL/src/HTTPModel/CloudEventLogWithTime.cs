using GalriTra.Module.DAL.Model;

namespace GalriTra.Module.DAL.HTTPModel
{
    /// <summary>
    /// Cloud event entry pairing a timestamp with the event.
    /// </summary>
    public class CloudEventLogWithTime
    {
        /// <summary>
        /// When the cloud stored the event (Unix ms).
        /// </summary>
        public long ts { get; set; }
        public EventModel value { get; set; }
    }
}
