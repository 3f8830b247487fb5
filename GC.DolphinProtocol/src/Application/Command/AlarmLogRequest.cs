/*
 * Request body for AlarmLog that holds a read window as two integers stored in the body
 * dictionary.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Reads ReadCount alarm log entries from StartIndex on.
    /// </summary>
    public class AlarmLogRequest : ApplicationMacRequest<AlarmLogRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "AlarmLog";

            public int StartIndex
            {
                get
                {
                    // An absent key reads as 0. A stored value is parsed from its text, so one
                    // that is not an integer throws FormatException.
                    if (this.ContainsKey("StartIndex"))
                    {
                        return Int32.Parse(this["StartIndex"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["StartIndex"] = value;
            }

            /// <summary>
            /// Sent under the key "Count", as ReadEvents does.
            /// </summary>
            public int ReadCount
            {
                get
                {
                    // Uses the same fallback as StartIndex, so with neither key set the request
                    // reads as index 0, count 0.
                    if (this.ContainsKey("Count"))
                    {
                        return Int32.Parse(this["Count"].ToString());
                    }
                    else
                        return 0;
                }
                set => this["Count"] = value;
            }
        }
    }
}
