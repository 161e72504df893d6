using System;
using System.Collections.Generic;
using System.Linq;

namespace RalvaVik.Join.Windowed
{
    //This class keeps track of data records received with respect to their reception time.
    //It also utilizes the timer which allows detection of when the event time window has closed.
    internal class InputBatch
    {
        /// <summary>
        /// Records are wrapped once so that match flags set during joining are still visible when
        /// the window closes.
        /// </summary>
        public IList<IJoinData> Batch { get; }

        private IDisposable windowCloseSubscription;
        private Action<IList<IJoinData>> onWindowClose;

        public InputBatch(IDictionary<String, Object>[] batch)
        {
            this.Batch = batch.Select(d => new JoinData(d)).ToArray();
        }

        public void AddTimer(IObservable<Int64> windowClosed, Action<IList<IJoinData>> windowClosedEvent)
        {
            this.onWindowClose = windowClosedEvent;

            // Outer handling fires on the first value from the timer, which reports this batch's
            // own list.
            this.windowCloseSubscription = windowClosed.Subscribe(onCloseByNext);
        }

        private void onCloseByNext(Int64 o)
        {
            this.onWindowClose(this.Batch);
        }
    }
}
