/*
 * Request body for FilterAlarmLogs that nests the time range in an object stored under the key
 * "Request".
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Reads the alarm log entries between two times, given as text.
    /// </summary>
    public class FilterAlarmLogsRequest : ApplicationMacRequest<FilterAlarmLogsRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "FilterAlarmLogs";

            public AlarmLogsRequest Request
            {
                get
                {
                    if (this.ContainsKey("Request"))
                    {
                        // A range set from code comes back as the same object. One parsed from
                        // JSON is a JObject and is converted into a new AlarmLogsRequest, so
                        // changes to that copy are not stored.
                        return this["Request"] as AlarmLogsRequest ?? (this["Request"] as JObject)?.ToObject<AlarmLogsRequest>();
                    }
                    else
                        return null;
                }
                set => this["Request"] = value;
            }

            public class AlarmLogsRequest
            {
                public string StartTime { get; set; }

                public string EndTime { get; set; }
            }
        }
    }
}
