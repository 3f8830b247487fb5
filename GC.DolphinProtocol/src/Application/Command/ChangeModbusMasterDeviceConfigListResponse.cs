/*
 * Response for "ChangeModbusMasterDeviceConfigList" with only Result and ErrorCode; it derives
 * from the plain response class.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class ChangeModbusMasterDeviceConfigListResponse: ApplicationResponse <ChangeModbusMasterDeviceConfigListResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "ChangeModbusMasterDeviceConfigList";
        }
    }
}
