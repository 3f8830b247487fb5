/*
 * Request "ChangeModbusMasterDeviceConfigList" carrying a list of profile strings and a table of
 * device config rows. Both are held as dictionary entries and read back from their JArray form.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    public class ChangeModbusMasterDeviceConfigListRequest:ApplicationRequest <ChangeModbusMasterDeviceConfigListRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "ChangeModbusMasterDeviceConfigList";
            /// <summary>
            /// Null for a missing key or for any stored type other than JArray.
            /// </summary>
            public List<string> Profile
            {
                get
                {
                    if (this.ContainsKey("Profile"))
                    {
                        return (this["Profile"] as JArray)?.ToObject<List<string>>();
                    }
                    else
                        return null;
                }
                set
                {
                    this["Profile"] = value;
                }
            }
            /// <summary>
            /// Each inner list is one row of loosely typed values; element types are whatever
            /// Json.NET produces when it converts to object.
            /// </summary>
            public List<List<object>> ModbusMasterDeviceConfigList
            {
                get
                {
                    if (this.ContainsKey("ModbusMasterDeviceConfigList"))
                    {
                        return (this["ModbusMasterDeviceConfigList"] as JArray)?.ToObject<List<List<object>>>();
                    }
                    else
                        return null;
                }
                set
                {
                    this["ModbusMasterDeviceConfigList"] = value;
                }
            }
        }
    }
}
