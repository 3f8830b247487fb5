/*
 * Adds nothing to ApplicationResponse; commands deriving from it behave as plain responses in this
 * code.
 */
using GC.DolphinProtocol.Application.Command;
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application
{
    public class ApplicationMacResponse<TBody> : ApplicationResponse<TBody> where TBody : ApplicationDictionary
    {

    }
}
