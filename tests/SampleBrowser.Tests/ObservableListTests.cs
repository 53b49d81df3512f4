/*
 * Checks ObservableList's split between the list itself and its _observableCollection. Add on a
 * worker thread updates Count and the items at once. The copy bound to the screen and
 * DownloadAllAddCallback are updated later, by work queued on the dispatcher passed to the
 * constructor. The test runs that queue by pushing a frame that a Background-priority item ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using SampleBrowser.Common.AsyncController;
using Xunit;

namespace SampleBrowser.Tests
{
    public class ObservableListTests
    {
        [Fact]
        public void ItemsAddedOnAWorkerCountAtOnceAndReachTheScreenOnTheDispatcher()
        {
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            ObservableList<string> list = new ObservableList<string>(dispatcher);
            List<string> calledBack = new List<string>();
            int callbackThread = -1;
            list.DownloadAllAddCallback = item => { calledBack.Add(item); callbackThread = Thread.CurrentThread.ManagedThreadId; };

            int countOnWorker = 0;
            Thread worker = new Thread(() =>
            {
                list.Add("a");
                list.Add("b");
                countOnWorker = list.Count;
            });
            worker.Start();
            worker.Join();

            Assert.Equal(2, countOnWorker);
            Assert.Equal(new[] { "a", "b" }, list.ToArray());
            // The screen collection is still empty because the test thread has not run its
            // dispatcher queue yet.
            Assert.Empty(list._observableCollection);

            DispatcherFrame frame = new DispatcherFrame();
            // PushFrame processes the queue until this Background item sets Continue to false;
            // items queued at a higher priority run before it.
            dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);

            Assert.Equal(new[] { "a", "b" }, list._observableCollection.ToArray());
            Assert.Equal(new[] { "a", "b" }, calledBack.ToArray());
            // The callback runs on the dispatcher's thread, which is the test thread, not the
            // worker.
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, callbackThread);
        }
    }
}
