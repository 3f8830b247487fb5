using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for the fixed data: versions, modem identity, site.
    /// </summary>
    public class ReadAllFixedDataRequest : ApplicationMacRequest<ReadAllFixedDataRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "ReadAllFixedData";
        }
    }
}
