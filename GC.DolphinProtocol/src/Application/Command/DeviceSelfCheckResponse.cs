/*
 * Response for "DeviceSelfCheck" carrying only the Result and ErrorCode entries.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class DeviceSelfCheckResponse: ApplicationMacResponse <DeviceSelfCheckResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "DeviceSelfCheck";

        }
    }
}
