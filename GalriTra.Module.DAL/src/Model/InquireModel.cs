using System;
using System.Collections.Generic;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Result of a query by time: the records, alarms or events found, and the first and last
    /// index of the range on the meter (0 when the meter named no range).
    /// </summary>
    public class InquireModel
    {
        public List<LiveDataModel> Datas { get; set; } = new List<LiveDataModel>();

        public List<AlarmModel> AlarmInfo { get; set; } = new List<AlarmModel>();

        public List<EventModel> EventInfo { get; set; } = new List<EventModel>();

        public int CurrentStartIndex { get; set; }

        public int CurrentStopIndex { get; set; }
    }
}
