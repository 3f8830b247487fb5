/*
 * Reply body for SelectWaveformPath carrying only the result fields of ResponseResultBody, with no
 * data of its own.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    /// <summary>
    /// Result-only reply for SelectWaveformPath.
    /// </summary>
    public class SelectWaveformPathResponse : ApplicationMacResponse<SelectWaveformPathResponse.Body>
    {
        public class Body : ResponseResultBody
        {
            public override string Name => "SelectWaveformPath";
        }
    }
}
