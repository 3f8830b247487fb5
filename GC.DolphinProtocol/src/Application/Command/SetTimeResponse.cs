/*
 * Reply body for SetTime with only the inherited result fields and no data.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Result-only reply for SetTime.
    /// </summary>
    public class SetTimeResponse : ApplicationMacResponse<SetTimeResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "SetTime";
        }
    }
}
