/*
 * Response for "DelectEvent" carrying only the Result and ErrorCode entries.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class DelectEventResponse: ApplicationMacResponse<DelectEventResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "DelectEvent";
        }
    }
}
