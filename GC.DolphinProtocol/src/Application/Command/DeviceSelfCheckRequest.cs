/*
 * Request "DeviceSelfCheck" with one string entry, Items.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class DeviceSelfCheckRequest:ApplicationMacRequest<DeviceSelfCheckRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "DeviceSelfCheck";

            public string Items
            {
                // There is no ContainsKey check: a missing Items key makes the Dictionary indexer
                // throw KeyNotFoundException, while a stored null gives null.
                get => this["Items"]?.ToString();
                set => this["Items"] = value;
            }
        }
    }
}
