using GalriTra.Module.DAL.Model;
using System.Collections.Generic;

namespace GalriTra.Module.DAL.PublicParameter
{
    /// <summary>
    /// Event payload: a live reading of a device and its active alarms.
    /// </summary>
    public class LiveDataParameter
    {
        public string SN { get; set; }

        public LiveDataModel LiveData { get; set; }

        public List<AlarmModel> Alarms { get; set; }
    }
}
