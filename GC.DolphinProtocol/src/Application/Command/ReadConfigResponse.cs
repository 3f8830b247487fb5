/*
 * Reply body for ReadConfig that keeps the configuration as an untyped JObject under Data.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Carries the configuration, keyed as DeviceConfigModel reads it, under Data.
    /// </summary>
    public class ReadConfigResponse : ApplicationMacResponse<ReadConfigResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "ReadConfig";

            public JObject Data
            {
                get
                {
                    if (this.ContainsKey("Data"))
                    {
                        // Returns null for a missing key or a value of another type; callers read
                        // fields from the JObject by name.
                        return this["Data"] as JObject;
                    }
                    else
                        return null;
                }
                set => this["Data"] = value;
            }
        }
    }
}
