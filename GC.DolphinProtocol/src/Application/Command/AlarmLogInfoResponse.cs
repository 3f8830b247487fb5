/*
 * Reply body for AlarmLogInfo whose LogList reuses the entry type of AlarmLogResponse, so both
 * alarm replies read their entries the same way.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// The alarms active now, in the entry shape of the alarm log.
    /// </summary>
    public class AlarmLogInfoResponse : ApplicationMacResponse<AlarmLogInfoResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "AlarmLogInfo";

            public List<AlarmLogResponse.Body.AlarmLogInfo> LogList
            {
                get
                {
                    // A missing key gives null rather than an empty list. ToObject builds a new
                    // list, so edits to it reach the body only when assigned back through the
                    // setter.
                    if (this.ContainsKey("LogList"))
                    {
                        return (this["LogList"] as JArray)?.ToObject<List<AlarmLogResponse.Body.AlarmLogInfo>>();
                    }
                    else
                        return null;
                }
                set => this["LogList"] = value;
            }
        }
    }
}
