using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the analog input scaling calibration points.
    /// </summary>
    public class ReadAnalogInputResultScalingCalListRequest : ApplicationMacRequest<ReadAnalogInputResultScalingCalListRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "ReadAnalogInputResultScalingCalList";
        }
    }
}
