using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace GalriTra.Base.ViewModel
{
    /// <summary>
    /// The cloud log: the replies of the cloud calls, newest last, and the switch that stops the
    /// periodic live-data reads so they are made only on a manual refresh. There is one:
    /// Instance is the one MEF creates, or one made on first use before that.
    /// </summary>
    [Export]
    public class ShowJsonViewModel : ViewModelBase
    {
        /// <summary>
        /// How many entries the log keeps.
        /// </summary>
        private const int MaxEntries = 100;

        private static ShowJsonViewModel instance;

        private readonly Queue<string> entries = new Queue<string>();

        private bool isManualRefresh;

        public ShowJsonViewModel()
        {
            instance = this;
        }

        public static ShowJsonViewModel Instance
        {
            get { return instance ?? new ShowJsonViewModel(); }
        }

        /// <summary>
        /// While true, live data is read only when a manual refresh is asked for.
        /// </summary>
        public bool IsManualRefresh
        {
            get { return isManualRefresh; }
            set { SetProperty(ref isManualRefresh, value); }
        }

        /// <summary>
        /// The log, one timed entry per line.
        /// </summary>
        public string CloudData
        {
            get
            {
                lock (entries)
                {
                    return string.Join(Environment.NewLine, entries);
                }
            }
        }

        /// <summary>
        /// Adds a timed entry, dropping the oldest beyond the last MaxEntries. Safe on any thread.
        /// </summary>
        public void AddCloudData(string data)
        {
            lock (entries)
            {
                entries.Enqueue($"{DateTime.Now:HH:mm:ss.fff} {data}");
                while (entries.Count > MaxEntries)
                {
                    entries.Dequeue();
                }
            }
            OnPropertyChanged(nameof(CloudData));
        }
    }
}
