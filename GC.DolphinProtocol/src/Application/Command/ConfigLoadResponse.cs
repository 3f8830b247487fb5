/*
 * Response for "ConfigLoad" carrying only the Result and ErrorCode entries.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class ConfigLoadResponse:ApplicationMacResponse <ConfigLoadResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "ConfigLoad";
        }
    }
}
