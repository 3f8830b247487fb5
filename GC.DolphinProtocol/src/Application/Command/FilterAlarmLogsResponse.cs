/*
 * Reply body for FilterAlarmLogs: the entries use AlarmLogResponse's record type, and two integer
 * properties bound the range of log indexes that the matched entries cover.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Alarm log entries of a time range, with the first and last log index of the range.
    /// </summary>
    public class FilterAlarmLogsResponse : ApplicationMacResponse<FilterAlarmLogsResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "FilterAlarmLogs";

            public List<AlarmLogResponse.Body.AlarmLogInfo> LogList
            {
                get
                {
                    // A missing key, or a value that is not a JArray, gives null. Otherwise
                    // ToObject builds a new list on each get.
                    if (this.ContainsKey("LogList"))
                    {
                        return (this["LogList"] as JArray)?.ToObject<List<AlarmLogResponse.Body.AlarmLogInfo>>();
                    }
                    else
                        return null;
                }
                set => this["LogList"] = value;
            }

            public int FirstAlarmLogIndex
            {
                get
                {
                    // Reads as 0 when the key is absent, which a caller cannot tell apart from a
                    // real index 0. A non-numeric value throws FormatException.
                    if (this.ContainsKey("FirstAlarmLogIndex"))
                    {
                        return Int32.Parse(this["FirstAlarmLogIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["FirstAlarmLogIndex"] = value;
            }

            public int LastAlarmLogIndex
            {
                get
                {
                    // Read like FirstAlarmLogIndex: parsed from the value's text, and 0 when
                    // missing.
                    if (this.ContainsKey("LastAlarmLogIndex"))
                    {
                        return Int32.Parse(this["LastAlarmLogIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["LastAlarmLogIndex"] = value;
            }
        }
    }
}
