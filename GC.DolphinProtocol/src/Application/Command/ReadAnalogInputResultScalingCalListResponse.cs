/*
 * Reply body for ReadAnalogInputResultScalingCalList: two float lists, Measure and Accurate, where
 * an index in one matches the same index in the other.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// The analog input calibration points in the shape ChangeAnalogInputResultScalingCalList
    /// writes them: measured values and the matching accurate values.
    /// </summary>
    public class ReadAnalogInputResultScalingCalListResponse : ApplicationMacResponse<ReadAnalogInputResultScalingCalListResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "ReadAnalogInputResultScalingCalList";

            public List<float> Measure
            {
                get
                {
                    if (this.ContainsKey("Measure"))
                    {
                        // A missing key or a non-array value gives null. Each get deserialises a
                        // new list, so edits must be written back through the setter.
                        return (this["Measure"] as JArray)?.ToObject<List<float>>();
                    }
                    else
                        return null;
                }
                set => this["Measure"] = value;
            }

            public List<float> Accurate
            {
                get
                {
                    if (this.ContainsKey("Accurate"))
                    {
                        // Read the same way as Measure; nothing here checks that the two lists
                        // have equal length.
                        return (this["Accurate"] as JArray)?.ToObject<List<float>>();
                    }
                    else
                        return null;
                }
                set => this["Accurate"] = value;
            }
        }
    }
}
