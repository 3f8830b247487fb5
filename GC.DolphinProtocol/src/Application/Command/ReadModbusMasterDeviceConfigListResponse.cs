/*
 * Reply for ReadModbusMasterDeviceConfigList that turns a column-profile table into typed
 * ModbusInfo records when it is unpacked. The body holds Profile, the column names, and
 * ModbusMasterDeviceConfigList, rows of raw values. UnPack matches each row value to its column by
 * position and fills ModbusList.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// The Modbus master device table in the shape ChangeModbusMasterDeviceConfigList writes it:
    /// Profile names the columns and each row holds the values in that order.
    /// </summary>
    public class ReadModbusMasterDeviceConfigListResponse : ApplicationMacResponse<ReadModbusMasterDeviceConfigListResponse.Body>
    {
        /// <summary>
        /// Filled only by UnPack, and marked JsonIgnore so that Newtonsoft serialisation skips it.
        /// </summary>
        [JsonIgnore]
        public List<Body.ModbusInfo> ModbusList { get; set; }

        /// <summary>
        /// Turns the rows into typed records by the position of each column in Profile; unknown
        /// columns are skipped.
        /// </summary>
        public override IApplication UnPack()
        {
            base.UnPack();
            // The list is reset before any early return, so after UnPack it is empty rather than
            // null when Profile or the rows are missing.
            this.ModbusList = new List<Body.ModbusInfo>();
            var profile = this.Response.Profile;
            if (profile == null || this.Response.ModbusMasterDeviceConfigList == null)
            {
                return this;
            }
            foreach (var row in this.Response.ModbusMasterDeviceConfigList)
            {
                var info = new Body.ModbusInfo();
                // Stops at the shorter of Profile and the row: extra row values are ignored, and
                // fields past the row's end keep their defaults.
                for (int i = 0; i < profile.Count && i < row.Count; i++)
                {
                    // For example, Profile ["Description", "Enable", "Extra"] and row ["Pump", 1,
                    // 9] give Description "Pump" and Enable true, and "Extra" is skipped. If a
                    // column name repeats, the later value wins.
                    switch (profile[i])
                    {
                        case "Description": info.Description = Convert.ToString(row[i]); break;
                        // Convert.ToInt32 accepts the boxed long, double or numeric string that
                        // deserialisation produces. A double is rounded, a null gives 0, and text
                        // that is not a number throws.
                        case "SlaveAddress": info.SlaveAddress = Convert.ToInt32(row[i]); break;
                        case "FunctionCode": info.FunctionCode = Convert.ToInt32(row[i]); break;
                        case "StartAddr": info.StartAddr = Convert.ToInt32(row[i]); break;
                        // Any nonzero value means enabled, so 2 also reads as true.
                        case "Enable": info.Enable = Convert.ToInt32(row[i]) != 0; break;
                        case "DataType": info.DataType = Convert.ToInt32(row[i]); break;
                        case "Unit": info.Unit = Convert.ToString(row[i]); break;
                        case "DefaultValue": info.DefaultValue = Convert.ToSingle(row[i]); break;
                        case "MinValue": info.MinValue = Convert.ToSingle(row[i]); break;
                        case "MaxValue": info.MaxValue = Convert.ToSingle(row[i]); break;
                        default: break;
                    }
                }
                // A row is added even when no column matched, which gives a record of default
                // values.
                this.ModbusList.Add(info);
            }
            return this;
        }

        public class Body : ResponseResultBody
        {
            public override string Name => "ReadModbusMasterDeviceConfigList";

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
                set => this["Profile"] = value;
            }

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
                set => this["ModbusMasterDeviceConfigList"] = value;
            }

            public class ModbusInfo
            {
                public string Description { get; set; }
                public int SlaveAddress { get; set; }
                public int FunctionCode { get; set; }
                public int StartAddr { get; set; }
                public bool Enable { get; set; }
                public int DataType { get; set; }
                public string Unit { get; set; }
                public float DefaultValue { get; set; }
                public float MinValue { get; set; }
                public float MaxValue { get; set; }
            }
        }
    }
}
