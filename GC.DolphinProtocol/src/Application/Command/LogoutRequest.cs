using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Ends the session opened by the UDP login.
    /// </summary>
    public class LogoutRequest : ApplicationMacRequest<LogoutRequest.Body>
    {
        public class Body : ApplicationDictionary
        {
            public override string Name => "Logout";
        }
    }
}
