/*
 * Feeds each received batch of records into an observable stream and supplies a timer function
 * that closes each batch's time window. For outer joins the same function also hooks the batch to
 * its timer, so when the window closes every record still unmatched is combined with a null other
 * side and emitted as one array. Errors during that emission are reported through the error
 * callback rather than thrown.
 */
using System;
using System.Collections.Generic;
using XMIoT.Framework;
using Newtonsoft.Json.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RalvaVik.Join.Windowed
{
    internal class JoinSide : IJoinSide, IDisposable
    {
        private readonly TimeSpan WindowTime;
        public string Address { get; }
        private Subject<InputBatch> InputSubject { get; }
        public IObservable<InputBatch> InputObservable => InputSubject;

        public IReadOnlyDictionary<string, string> Select { get; }
        private Action<JArray> EmitOnStale { get; }
        private Action<OnErrorArgs> EmitError { get; }
        private IJoinEvaluator ReactiveEvaluator { get; }

        public JoinSide(String address, TimeSpan time, IJoinEvaluator evalCache, IReadOnlyDictionary<String, String> select,
            Action<JArray> closedEmit, Action<OnErrorArgs> errorEmit)
        {
            this.Address = address;
            this.InputSubject = new Subject<InputBatch>();
            this.Select = select;
            this.EmitOnStale = closedEmit;
            this.EmitError = errorEmit;
            this.WindowTime = time;
            this.ReactiveEvaluator = evalCache;
        }

        public void Receive(IDictionary<string, object>[] dataRecords)
        {
            // Each call becomes one InputBatch, so a window is timed per received batch, not per
            // record.
            InputBatch joinObject = new InputBatch(dataRecords);

            this.InputSubject.OnNext(joinObject);
        }

        public Func<InputBatch, IObservable<Int64>> GetWindowClosedObservableFunction(Boolean outer)
        {
            if (outer)
            {
                return joinObject =>
                {
                    IObservable<Int64> closeEvent = windowClosedObservableFunction(joinObject);

                    // Observable.Timer is cold, so this subscription runs its own countdown,
                    // independent of any subscriber to the returned observable.
                    joinObject.AddTimer(closeEvent, ProcessOnStale);

                    return closeEvent;
                };
            }
            else
            {
                return windowClosedObservableFunction;
            }
        }

        private IObservable<Int64> windowClosedObservableFunction(InputBatch joinObject)
        {
            return Observable.Timer(this.WindowTime);
        }

        private void ProcessOnStale(IList<IJoinData> joinData)
        {
            try
            {
                var unmatched = new JArray();

                foreach (IJoinData thisSideObject in joinData)
                {
                    if (thisSideObject.IsMatched == false)
                    {
                        unmatched.Add(ReactiveEvaluator.Combine(thisSideObject, null));
                    }
                }

                // Nothing is emitted when every record in the batch found a match.
                if (unmatched.Count > 0)
                    EmitOnStale(unmatched);
            }
            catch (Exception e)
            {
                // The -1 and the method name identify the failure; the partial result is dropped.
                EmitError(new OnErrorArgs(-1, DateTime.UtcNow, nameof(ProcessOnStale), e.Message, null, null));
            }
        }

        public void Dispose()
        {
            // After this, further Receive calls throw.
            this.InputSubject.Dispose();
        }
    }
}
