using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the alarms active now; it takes no index or count.
    /// </summary>
    public class AlarmLogInfoRequest : ApplicationMacRequest<AlarmLogInfoRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "AlarmLogInfo";
        }
    }
}
