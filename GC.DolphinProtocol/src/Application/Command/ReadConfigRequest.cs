/*
 * Request body for ReadConfig with no fields beyond the command name.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the whole configuration.
    /// </summary>
    public class ReadConfigRequest : ApplicationMacRequest<ReadConfigRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "ReadConfig";
        }
    }
}
