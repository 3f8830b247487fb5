// Stand-in for Prism.Events.PubSubEvent<T> (Prism is not served here).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Prism.Events
{
    /// <summary>
    /// An event with a payload: Publish hands the payload to every subscriber on the thread each
    /// one asked for.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        /// <summary>
        /// Keeps each subscriber by strong reference until unsubscribed, whereas Prism by default
        /// holds only weak references.
        /// </summary>
        private readonly List<(Action<TPayload> Action, ThreadOption Option)> subscriptions = new List<(Action<TPayload>, ThreadOption)>();

        public void Subscribe(Action<TPayload> action, ThreadOption threadOption = ThreadOption.PublisherThread)
        {
            lock (subscriptions)
            {
                subscriptions.Add((action, threadOption));
            }
        }

        public void Unsubscribe(Action<TPayload> action)
        {
            lock (subscriptions)
            {
                // Removes every matching subscription, whereas Prism removes only the first.
                subscriptions.RemoveAll(s => s.Action == action);
            }
        }

        public void Publish(TPayload payload)
        {
            List<(Action<TPayload> Action, ThreadOption Option)> current;
            lock (subscriptions)
            {
                current = new List<(Action<TPayload>, ThreadOption)>(subscriptions);
            }
            foreach (var (action, option) in current)
            {
                if (option == ThreadOption.BackgroundThread)
                {
                    Task.Run(() => action(payload));
                }
                else if (option == ThreadOption.UIThread && SynchronizationContext != null)
                {
                    SynchronizationContext.Post(_ => action(payload), null);
                }
                else
                {
                    action(payload);
                }
            }
        }
    }
}
