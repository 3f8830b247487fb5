using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// One positive peak of a received waveform: where it is (µs), its sample value, and its
    /// height as a fraction of the waveform's largest peak.
    /// </summary>
    public class PeakPercentItem
    {
        public double Time { get; set; }

        public double Value { get; set; }

        public double Percent { get; set; }
    }
}
