/*
 * Reply body for ReadAllLiveData that keeps the live values as an untyped JObject under Data.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Carries the live values, keyed as LiveDataModel reads them, under Data.
    /// </summary>
    public class ReadAllLiveDataResponse : ApplicationMacResponse<ReadAllLiveDataResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "ReadAllLiveData";

            public JObject Data
            {
                get
                {
                    if (this.ContainsKey("Data"))
                    {
                        // Null when the key is missing or the stored value is not a JObject; no
                        // conversion is tried.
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
