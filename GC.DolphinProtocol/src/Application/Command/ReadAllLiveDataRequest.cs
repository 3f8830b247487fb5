using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Asks for one set of all live values.
    /// </summary>
    public class ReadAllLiveDataRequest : ApplicationMacRequest<ReadAllLiveDataRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "ReadAllLiveData";
        }
    }
}
