/*
 * Response to "AckAlarm". Besides the Result and ErrorCode of ResponseResultBody, it carries two
 * integer lists, Acked and AlarmActive, each stored as a dictionary entry.
 */
using GC.DolphinProtocol.Application.Entity;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GC.DolphinProtocol.Application.Command
{
    public class AckAlarmResponse: ApplicationMacResponse<AckAlarmResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            /// <summary>
            /// Overrides the empty Name of ResponseResultBody; without it the constructor would
            /// seed cmd with "" and IsMatch would compare against "".
            /// </summary>
            public override string Name => "AckAlarm";
            /// <summary>
            /// Gives null when the key is missing or the stored value is neither a List&lt;int&gt;
            /// nor a JArray.
            /// </summary>
            public List<int> Acked { get { {
                        if (this.ContainsKey("Acked"))
                        {
                            // A list set from code comes back as it is; a deserialised JArray is converted.
                            return this["Acked"] as List<int> ?? (this["Acked"] as JArray)?.ToObject<List<int>>();
                        }
                        else
                            return null;
                } } set => this["Acked"] = value; }

            /// <summary>
            /// Same read rule as Acked.
            /// </summary>
            public System.Collections.Generic.List<int> AlarmActive
            {
                get
                {
                    {
                        if (this.ContainsKey("AlarmActive"))
                        {
                            return this["AlarmActive"] as System.Collections.Generic.List<int> ?? (this["AlarmActive"] as JArray)?.ToObject<List<int>>();
                        }
                        else
                            return null;
                    }
                }
                set => this["AlarmActive"] = value;
            }
        }
    }
}
