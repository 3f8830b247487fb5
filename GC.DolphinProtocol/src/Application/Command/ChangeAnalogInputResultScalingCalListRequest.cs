/*
 * Request "ChangeAnalogInputResultScalingCalList" carrying two float lists, Measure and Accurate.
 * It derives from ApplicationRequest directly rather than from the MAC request class.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    public class ChangeAnalogInputResultScalingCalListRequest:ApplicationRequest<ChangeAnalogInputResultScalingCalListRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "ChangeAnalogInputResultScalingCalList";
            /// <summary>
            /// Converts a stored JArray, the form a deserialised JSON array takes inside a
            /// Dictionary&lt;string, object&gt;, into floats. A missing key or any other stored
            /// type yields null.
            /// </summary>
            public List<float> Measure
            {
                get
                {
                    if (this.ContainsKey("Measure"))
                    {
                        return (this["Measure"] as JArray)?.ToObject<List<float>>();
                    }
                    else
                        return null;
                }
                set
                {
                    this["Measure"] = value;
                }
            }
            /// <summary>
            /// Same read rule as Measure.
            /// </summary>
            public List<float> Accurate
            {
                get
                {
                    if (this.ContainsKey("Accurate"))
                    {
                        return (this["Accurate"] as JArray)?.ToObject<List<float>>();
                    }
                    else
                        return null;
                }
                set
                {
                    this["Accurate"] = value;
                }
            }
        }
    }
}
