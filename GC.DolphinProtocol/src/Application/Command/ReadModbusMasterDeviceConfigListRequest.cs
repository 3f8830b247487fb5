using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the Modbus master device table.
    /// </summary>
    public class ReadModbusMasterDeviceConfigListRequest : ApplicationMacRequest<ReadModbusMasterDeviceConfigListRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "ReadModbusMasterDeviceConfigList";
        }
    }
}
