/*
 * Exposes a settable, typed discovery body limited to DiscoveryEntity subclasses.
 */
namespace GC.DolphinProtocol.Discovery
{
    /// <summary>
    /// Interface IDiscoveryBody
    /// </summary>
    public interface IDiscoveryBody<TBody>
        where TBody : DiscoveryEntity
    {
        TBody Body { get; set; }
    }
}
