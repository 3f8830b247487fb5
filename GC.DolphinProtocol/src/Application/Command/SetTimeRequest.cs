using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Sets the meter clock; the time travels as text, "yyyy-MM-dd HH:mm:ss".
    /// </summary>
    public class SetTimeRequest : ApplicationMacRequest<SetTimeRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "SetTime";

            /// <summary>
            /// An absent value reads as "".
            /// </summary>
            public string DateTimeString
            {
                get
                {
                    if (this.ContainsKey("DateTimeString"))
                    {
                        return this["DateTimeString"].ToString();
                    }
                    else
                        return "";
                }
                set => this["DateTimeString"] = value;
            }
        }
    }
}
