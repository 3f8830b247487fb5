/*
 * Reply body for ReadAllFixedData: Data is read as a typed FixedDataInfo, whether it was assigned
 * from code or parsed from a JSON reply.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Fixed data of the meter: version numbers as integer arrays, modem identity and site.
    /// </summary>
    public class ReadAllFixedDataResponse : ApplicationMacResponse<ReadAllFixedDataResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "ReadAllFixedData";

            public FixedDataInfo Data
            {
                get
                {
                    // An absent key gives null, and a stored value of any other type also yields
                    // null through the two as casts.
                    if (this.ContainsKey("Data"))
                    {
                        // A FixedDataInfo set from code is returned as it is; a parsed reply holds a JObject.
                        return this["Data"] as FixedDataInfo ?? (this["Data"] as JObject)?.ToObject<FixedDataInfo>();
                    }
                    else
                        return null;
                }
                set => this["Data"] = value;
            }

            public class FixedDataInfo
            {
                /// <summary>
                /// MCU through COMHw hold versions as integer arrays, deserialised by property name
                /// from the Data object.
                /// </summary>
                public int[] MCU { get; set; }
                public int[] APU { get; set; }
                public int[] FPGA { get; set; }
                public int[] COM { get; set; }
                public int[] MCUHw { get; set; }
                public int[] APUHw { get; set; }
                public int[] FPGAHw { get; set; }
                public int[] COMHw { get; set; }
                /// <summary>
                /// CSQ through Longitude stay as strings, so any numeric use needs parsing by the
                /// caller.
                /// </summary>
                public string CSQ { get; set; }
                public string ICCID { get; set; }
                public string IMEI { get; set; }
                public string IMSI { get; set; }
                public string Latitude { get; set; }
                public string Longitude { get; set; }
                public string Company { get; set; }
                public string Address { get; set; }
            }
        }
    }
}
