/*
 * Gives a response frame typed, settable access to its body, which must be an
 * ApplicationDictionary.
 */
namespace GC.DolphinProtocol.Application
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// Interface IResponseFrame
    /// </summary>
    public interface IResponseFrame<TBody> : IResponse
        where TBody : ApplicationDictionary
    {
        TBody Response { get; set; }
    }
}
