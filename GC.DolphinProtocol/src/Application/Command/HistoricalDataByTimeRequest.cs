/*
 * Request "HistoricalDataByTime" with StartTime, EndTime and Type string entries; it derives from
 * the plain request class.
 */
using GC.DolphinProtocol.Application.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class HistoricalDataByTimeRequest: ApplicationRequest <HistoricalDataByTimeRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "HistoricalDataByTime";
            /// <summary>
            /// A missing StartTime reads as the current local time in the current culture's format;
            /// a stored value is returned as text.
            /// </summary>
            public string StartTime { get { { if (this.ContainsKey("StartTime"))
                    {
                        return this["StartTime"].ToString();
                    }
                    else
                        return DateTime.Now.ToString();
                } } set => this["StartTime"] = value; }
            /// <summary>
            /// Same default as StartTime, computed again at each read.
            /// </summary>
            public string EndTime { get { { if (this.ContainsKey("EndTime"))
                    {
                        return this["EndTime"].ToString();
                    }
                    else
                        return DateTime.Now.ToString();
                } } set => this["EndTime"] = value; }
            /// <summary>
            /// A missing Type reads as "".
            /// </summary>
            public string Type
            {
                get
                {
                    {
                        if (this.ContainsKey("Type"))
                        {
                            return this["Type"].ToString();
                        }
                        else
                            return "";
                    }
                }
                set => this["Type"] = value;
            }
        }
    }
}
