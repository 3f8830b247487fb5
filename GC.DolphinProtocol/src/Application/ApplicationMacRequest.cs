/*
 * Adds nothing to ApplicationRequest; commands deriving from it behave as plain requests in this
 * code.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application
{
    public abstract class ApplicationMacRequest<TBody> : ApplicationRequest<TBody> where TBody : ApplicationDictionary
    {

    }
}
