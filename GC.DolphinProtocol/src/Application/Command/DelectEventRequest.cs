/*
 * Request "DelectEvent" naming an event by its Time, Event and Index entries, each with a default
 * when absent.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class DelectEventRequest:ApplicationMacRequest<DelectEventRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "DelectEvent";
            /// <summary>
            /// A missing Time reads as the current local time in the current culture's format, so
            /// two reads can differ.
            /// </summary>
            public string Time { get { { if (this.ContainsKey("Time"))
                    {
                        return this["Time"].ToString();
                    }
                    else
                        return DateTime.Now.ToString();
                } } set => this["Time"] = value; }
            /// <summary>
            /// Parses the text form of the stored value: a deserialised 3, held as a long, becomes
            /// "3" and then 3. Non-numeric text throws FormatException, and a missing key gives 0.
            /// </summary>
            public int Event { get { {
                    if (this.ContainsKey("Event"))
                    {
                        return Int32.Parse(this["Event"].ToString());
                    }
                    else
                        return  0;
                }
                } set => this["Event"] = value; }
            /// <summary>
            /// Same parsing and default as Event.
            /// </summary>
            public int Index
            {
                get
                {
                    {
                        if (this.ContainsKey("Index"))
                        {
                            return Int32.Parse(this["Index"].ToString());
                        }
                        else
                            return 0;
                    }
                }
                set => this["Index"] = value;
            }
        }
    }
}
