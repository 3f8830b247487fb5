/*
 * Request with the command word "COMBoardIntoTestMode" and one string entry, Mode.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class COMBoardIntoTestModeRequest:ApplicationMacRequest < COMBoardIntoTestModeRequest.Body>
    { 
        public class Body : ApplicationDictionary
        {
            public override string Name => "COMBoardIntoTestMode";
            /// <summary>
            /// A missing Mode reads as "", not null. Any stored value is returned through ToString,
            /// so a stored number 1 reads as "1".
            /// </summary>
            public string Mode
            {
                get
                {
                    {
                        if (this.ContainsKey("Mode"))
                        {
                            return this["Mode"].ToString();
                        }
                        else
                            return "";
                    }
                }
                set => this["Mode"] = value;
            }
        }
    }
}
