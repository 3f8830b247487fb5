/*
 * Reply body for Logout that carries only the result fields of ResponseResultBody.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Result-only reply for Logout.
    /// </summary>
    public class LogoutResponse : ApplicationMacResponse<LogoutResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "Logout";
        }
    }
}
