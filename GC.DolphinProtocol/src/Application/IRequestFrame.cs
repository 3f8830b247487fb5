/*
 * Gives a request frame typed, settable access to its body, which must be an
 * ApplicationDictionary.
 */
namespace GC.DolphinProtocol.Application
{
    using GC.DolphinProtocol.Application.Entity;

    /// <summary>
    /// Interface IRequestFrame
    /// </summary>
    public interface IRequestFrame<TBody> : IRequest
        where TBody : ApplicationDictionary
    {
        TBody Request { get; set; }
    }
}
