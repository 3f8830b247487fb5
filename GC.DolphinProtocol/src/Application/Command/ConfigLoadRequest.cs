/*
 * Request "ConfigLoad" whose Data entry is a nested object holding one Action string.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class ConfigLoadRequest:ApplicationMacRequest<ConfigLoadRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "ConfigLoad";

            /// <summary>
            /// Reads a stored JObject, the form a nested JSON object takes after deserialising,
            /// into ActionArgs; a missing key or any other stored type gives null. The setter
            /// stores the ActionArgs itself, which serialises as {"Action":...}.
            /// </summary>
            public ActionArgs Data
            {
                get
                {
                    if (this.ContainsKey("Data"))
                    {
                        return (this["Data"] as JObject)?.ToObject<ConfigLoadRequest.Body.ActionArgs>();
                    }
                    else
                        return null;
                }
                set
                {
                    this["Data"] = value;
                }
            }

            public class ActionArgs
            {
                public string Action { get; set; }
            }
        }
    }
}
