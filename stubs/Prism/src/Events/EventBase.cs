// Stand-in for Prism.Events.EventBase (Prism is not served here).
using System.Threading;

namespace Prism.Events
{
    public abstract class EventBase
    {
        /// <summary>
        /// The UI thread's context, handed on by the aggregator; UIThread subscribers are posted to
        /// it (called inline where there is none, as in a process without a UI).
        /// </summary>
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
