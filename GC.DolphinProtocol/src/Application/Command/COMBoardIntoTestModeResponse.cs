/*
 * Response for "COMBoardIntoTestMode" carrying only the Result and ErrorCode entries of
 * ResponseResultBody.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application.Command
{
    public class COMBoardIntoTestModeResponse:ApplicationMacResponse <COMBoardIntoTestModeResponse.Body>
    { 
        public class Body : ResponseResultBody
        {
            public override string Name => "COMBoardIntoTestMode";
        }
    }
}
