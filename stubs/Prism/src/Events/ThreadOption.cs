// Stand-in for Prism.Events.ThreadOption (Prism is not served here).
namespace Prism.Events
{
    /// <summary>
    /// Where a subscriber is called: inline on the publisher's thread, on the thread that owns the
    /// UI (the synchronisation context the aggregator was created on), or on the thread pool.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread,
    }
}
