using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Model;
using System.Collections.Generic;

namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: one step of a recording's playback (IsEnd marks its end).
    /// </summary>
    public class PlayDataParameter
    {
        public string SN { get; set; }

        public bool IsEnd { get; set; }

        public LiveDataModel LiveData { get; set; }

        public List<AlarmModel> Alarms { get; set; }

        public WaveFormModel WaveForm { get; set; }

        public PathID PathID { get; set; }
    }
}
