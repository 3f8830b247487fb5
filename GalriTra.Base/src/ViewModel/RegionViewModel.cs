using CommonServiceLocator;
using Prism.Events;
using Prism.Regions;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;

namespace GalriTra.Base.ViewModel
{
    /// <summary>
    /// A view model of a region view: events over the event aggregator, navigation through the
    /// region manager, work on the UI thread and parts from the service locator. MEF sets the
    /// aggregator and the region manager; a view model created otherwise takes them from the
    /// service locator on first use.
    /// </summary>
    public class RegionViewModel : ActionViewModelBase, IDisposable
    {
        /// <summary>
        /// Set by Dispose; loops that run for the view model's lifetime end on it.
        /// </summary>
        protected bool isDisposed;

        [Import]
        protected Lazy<IEventAggregator> EventAggregator { get; set; } = new Lazy<IEventAggregator>(() => ServiceLocator.Current.GetInstance<IEventAggregator>());

        [Import]
        public Lazy<IRegionManager> RegionManager { get; set; } = new Lazy<IRegionManager>(() => ServiceLocator.Current.GetInstance<IRegionManager>());

        /// <summary>
        /// Calls the action with every payload of type T published from now on, on the thread the
        /// option names.
        /// </summary>
        public void Subscribe<T>(Action<T> action, ThreadOption threadOption = ThreadOption.PublisherThread)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Subscribe(action, threadOption);
        }

        public void Unsubscribe<T>(Action<T> action)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Unsubscribe(action);
        }

        public void Publish<T>(T payload)
        {
            EventAggregator.Value.GetEvent<PubSubEvent<T>>().Publish(payload);
        }

        /// <summary>
        /// Shows, in the named region, the view exported under the contract.
        /// </summary>
        public void RequestNavigate(string regionName, string contract)
        {
            RegionManager.Value.RequestNavigate(regionName, contract);
        }

        /// <summary>
        /// The part exported as T, from the service locator.
        /// </summary>
        public T Get<T>()
        {
            return ServiceLocator.Current.GetInstance<T>();
        }

        /// <summary>
        /// Runs the action on the UI thread and returns when it is done. Without a WPF application
        /// (as in tests), or when already on the UI thread, it runs here.
        /// </summary>
        public void RunOnUIThread(Action action)
        {
            var application = Application.Current;
            if (application == null || application.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                application.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// Queues the action on the UI thread and returns at once; the task ends when the action
        /// has run. Without a WPF application it runs here.
        /// </summary>
        public Task RunOnUIThreadAsync(Action action)
        {
            var application = Application.Current;
            if (application == null)
            {
                action();
                return Task.CompletedTask;
            }
            return application.Dispatcher.InvokeAsync(action).Task;
        }

        public void Dispose()
        {
            isDisposed = true;
        }
    }
}
