/*
 * Request carrying an integer list under the command word "AckAlarm".
 */
using GC.DolphinProtocol.Application.Entity;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace GC.DolphinProtocol.Application.Command
{ 
    public class AckAlarmRequest:ApplicationMacRequest <AckAlarmRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            /// <summary>
            /// Must equal the JSON cmd value for IsMatch to accept this type.
            /// </summary>
            public override string Name => "AckAlarm";
            /// <summary>
            /// A missing key gives null, not an empty list.
            /// </summary>
            public  List<int> IndexList { get { {
                        if (this.ContainsKey("IndexList"))
                        {
                            // A list set from code comes back as it is; a deserialised JArray is converted.
                            return this["IndexList"] as List<int> ?? (this["IndexList"] as JArray)?.ToObject<List<int>>();
                        }
                        else
                            return null;
                } } set => this["IndexList"] = value; }
        }
    }
}
