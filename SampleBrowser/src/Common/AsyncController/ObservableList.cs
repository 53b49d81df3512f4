using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace SampleBrowser.Common.AsyncController
{
    /// <summary>
    /// A list that a worker thread fills while the screen shows it. _list and Count change at once
    /// on the adding thread; the bound collection and the Download All callback follow on the
    /// dispatcher given to the constructor.
    /// </summary>
    public class ObservableList<T> : IEnumerable<T>
    {
        public delegate void AddCallback(T item);

        private readonly Dispatcher dispatcher;

        public ObservableList(Dispatcher dispatcher)
        {
            this.dispatcher = dispatcher;
            this._list = new List<T>();
            this._observableCollection = new ObservableCollection<T>();
        }

        public List<T> _list;

        /// <summary>
        /// The collection the screen binds; changed on the dispatcher's thread only.
        /// </summary>
        public ObservableCollection<T> _observableCollection;

        /// <summary>
        /// Called on the dispatcher's thread for each added item.
        /// </summary>
        public AddCallback DownloadAllAddCallback { get; set; }

        public int Count
        {
            get
            {
                lock (this._list)
                {
                    return this._list.Count;
                }
            }
        }

        public void Add(T item)
        {
            lock (this._list)
            {
                this._list.Add(item);
            }
            this.dispatcher.BeginInvoke(DispatcherPriority.Normal, new AddCallback(this.AddOnDispatcher), item);
        }

        private void AddOnDispatcher(T item)
        {
            this._observableCollection.Add(item);
            AddCallback callback = this.DownloadAllAddCallback;
            if (callback != null)
            {
                callback(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (this._list)
            {
                return new List<T>(this._list).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    public class SampleExceptionEventArgs : System.EventArgs
    {
        public SampleExceptionEventArgs(string errorMessage)
        {
            this.ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; private set; }
    }
}
