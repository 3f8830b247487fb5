/*
 * Response for "ChangeAnalogInputResultScalingCalList" with only Result and ErrorCode; like its
 * request, it derives from the plain response class.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class ChangeAnalogInputResultScalingCalListResponse: ApplicationResponse <ChangeAnalogInputResultScalingCalListResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "ChangeAnalogInputResultScalingCalList";
        }
    }
}
