using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Timing settings of the device link.
    /// </summary>
    public class AppConfigModel
    {
        /// <summary>
        /// Passes of the one-second liveness loop between two heartbeat rounds.
        /// </summary>
        public int HeartInterval { get; set; } = 5;
    }
}
