/*
 * Request body for FilterEventLogs; the start and end times sit in a nested object under the key
 * "Request".
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Reads the event log entries between two times, given as text.
    /// </summary>
    public class FilterEventLogsRequest : ApplicationMacRequest<FilterEventLogsRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "FilterEventLogs";

            public EventLogsRequest Request
            {
                get
                {
                    if (this.ContainsKey("Request"))
                    {
                        // Returns a stored EventLogsRequest itself, or else converts a parsed
                        // JObject into a fresh one, so edits to that result must be set back. Any
                        // other stored type gives null.
                        return this["Request"] as EventLogsRequest ?? (this["Request"] as JObject)?.ToObject<EventLogsRequest>();
                    }
                    else
                        return null;
                }
                set => this["Request"] = value;
            }

            public class EventLogsRequest
            {
                public string StartTime { get; set; }

                public string EndTime { get; set; }
            }
        }
    }
}
