using GC.DolphinProtocol.Application.Entity;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Reply to AckAlarm, with the acknowledged and still-active alarm indexes.
    /// </summary>
    public class AckAlarmResponse: ApplicationMacResponse<AckAlarmResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "AckAlarm";
            public List<int> Acked { get { {
                        if (this.ContainsKey("Acked"))
                        {
                            // Only a List<int> set from code comes back here. A deserialised
                            // JArray reads as null.
                            return this["Acked"] as List<int>;
                        }
                        else
                            return null;
                } } set => this["Acked"] = value; }

            /// <summary>
            /// Same read rule as Acked: only a List&lt;int&gt; value is returned.
            /// </summary>
            public System.Collections.Generic.List<int> AlarmActive
            {
                get
                {
                    {
                        if (this.ContainsKey("AlarmActive"))
                        {
                            return this["AlarmActive"] as System.Collections.Generic.List<int>;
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
