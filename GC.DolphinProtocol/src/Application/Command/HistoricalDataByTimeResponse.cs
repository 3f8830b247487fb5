/*
 * Reply body for HistoricalDataByTime: records stay untyped as JObjects in DataList, and
 * FirstIndex and LastIndex give the record index range, each 0 when absent.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Historical records of a time range, each keyed as LiveDataModel reads it, with the first and
    /// last record index of the range.
    /// </summary>
    public class HistoricalDataByTimeResponse : ApplicationResponse<HistoricalDataByTimeResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "HistoricalDataByTime";

            public List<JObject> DataList
            {
                get
                {
                    if (this.ContainsKey("DataList"))
                    {
                        // Each record is left as a JObject so its keys can be read by name. The
                        // list itself is rebuilt on every get, and a missing or non-array value
                        // gives null.
                        return (this["DataList"] as JArray)?.ToObject<List<JObject>>();
                    }
                    else
                        return null;
                }
                set => this["DataList"] = value;
            }

            public int FirstIndex
            {
                get
                {
                    if (this.ContainsKey("FirstIndex"))
                    {
                        // Parsed from the stored value's text; a value that is not an integer
                        // throws FormatException.
                        return Int32.Parse(this["FirstIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["FirstIndex"] = value;
            }

            public int LastIndex
            {
                get
                {
                    if (this.ContainsKey("LastIndex"))
                    {
                        // Same rule as FirstIndex, so with both keys missing the range reads as 0
                        // to 0.
                        return Int32.Parse(this["LastIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["LastIndex"] = value;
            }
        }
    }
}
