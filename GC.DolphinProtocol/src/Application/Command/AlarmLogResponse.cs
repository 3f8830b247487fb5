/*
 * Reply body for AlarmLog: LogList turns the stored JSON array into AlarmLogInfo records, which
 * the other alarm replies also use for their entries.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Alarm log entries. ClearTime is "Null" for an alarm not cleared yet.
    /// </summary>
    public class AlarmLogResponse : ApplicationMacResponse<AlarmLogResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "AlarmLog";

            public List<AlarmLogInfo> LogList
            {
                get
                {
                    // Null when the key is absent or does not hold a JArray. The returned list is
                    // a new copy, so changes take effect only through the setter.
                    if (this.ContainsKey("LogList"))
                    {
                        return (this["LogList"] as JArray)?.ToObject<List<AlarmLogInfo>>();
                    }
                    else
                        return null;
                }
                set => this["LogList"] = value;
            }

            public class AlarmLogInfo
            {
                public int Index { get; set; }

                /// <summary>
                /// The alarm code.
                /// </summary>
                public int Log { get; set; }

                /// <summary>
                /// Time and ClearTime stay as strings, so callers parse them themselves.
                /// </summary>
                public string Time { get; set; }

                public string ClearTime { get; set; }

                public int Ack { get; set; }
            }
        }
    }
}
