/*
 * Plain holders pairing a Request or Response property with a body type, using the same property
 * names that the application request and response classes serialise.
 */
using GC.DolphinProtocol.Application.Entity;
using System;

namespace GC.DolphinProtocol.Application
{
    public class RequestFrame<TBody> where TBody : ApplicationDictionary
    {
        public TBody Request { get; set; }
    }

    public class ResponseFrame<TBody> where TBody : ApplicationDictionary
    {
        public TBody Response { get; set; }
    }
}
