using GC.DolphinProtocol.Application.Entity;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{ 
    /// <summary>
    /// Alarm acknowledgement request. It carries the list of alarm indexes.
    /// </summary>
    public class AckAlarmRequest:ApplicationMacRequest <AckAlarmRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "AckAlarm";
            public  List<int> IndexList { get { {
                        if (this.ContainsKey("IndexList"))
                        {
                            // Returns the list only when it was set from code as a List<int>. A
                            // JArray from deserialisation reads as null.
                            return this["IndexList"] as List<int>;
                        }
                        else
                            return null;
                } } set => this["IndexList"] = value; }
        }
    }
}
