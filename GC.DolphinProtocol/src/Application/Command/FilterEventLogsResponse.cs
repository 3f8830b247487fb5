/*
 * Reply body for FilterEventLogs: entries take the event record type of ReadEventsResponse, and
 * two integers give the first and last event log index of the range.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Event log entries of a time range, with the first and last log index of the range.
    /// </summary>
    public class FilterEventLogsResponse : ApplicationMacResponse<FilterEventLogsResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "FilterEventLogs";

            public List<ReadEventsResponse.Body.EventInfo> LogList
            {
                get
                {
                    // Gives null when the key is missing or does not hold a JArray. Each call
                    // deserialises a fresh list.
                    if (this.ContainsKey("LogList"))
                    {
                        return (this["LogList"] as JArray)?.ToObject<List<ReadEventsResponse.Body.EventInfo>>();
                    }
                    else
                        return null;
                }
                set => this["LogList"] = value;
            }

            public int FirstEventLogIndex
            {
                get
                {
                    // An absent key reads as 0, the same value as a real first index of 0. Text
                    // that is not an integer throws FormatException.
                    if (this.ContainsKey("FirstEventLogIndex"))
                    {
                        return Int32.Parse(this["FirstEventLogIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["FirstEventLogIndex"] = value;
            }

            public int LastEventLogIndex
            {
                get
                {
                    // Same parsing and 0 fallback as FirstEventLogIndex.
                    if (this.ContainsKey("LastEventLogIndex"))
                    {
                        return Int32.Parse(this["LastEventLogIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["LastEventLogIndex"] = value;
            }
        }
    }
}
