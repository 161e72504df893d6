/*
 * Joins each incoming stream batch against the records its context side currently holds, and
 * pushes the combined rows into the evaluator's output batch. Every stream record is compared with
 * every context record unless match-once stops the scan early. Flags on the shared context records
 * decide which of them are emitted as unmatched at the end, and those flags are then reset.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join.Context
{
    internal class StreamSide : IJoinSide
    {
        public String Address { get; }

        public IReadOnlyDictionary<string, string> Select { get; }

        private ContextSide Context { get; }

        private Boolean MatchOnce { get; }

        private Boolean Outer { get; }

        private IJoinEvaluator JoinEvaluator { get; }

        public StreamSide(String address, ContextSide contextSide, IReadOnlyDictionary<String, String> select,
            Boolean outer, Boolean matchOnce, IJoinEvaluator evaluator)
        {
            this.Address = address;
            this.Select = select;
            this.Context = contextSide;
            this.JoinEvaluator = evaluator;
            this.Outer = outer;
            this.MatchOnce = matchOnce;
        }

        public void Receive(IDictionary<string, object>[] dataRecords)
        {
            ICollection<ContextJoinData> contextData = this.Context.ContextData;

            foreach (var eachRecord in dataRecords)
            {
                ImmediateJoinData thisSideObject = new ImmediateJoinData(eachRecord);

                bool joinedAlready = false;

                foreach (ContextJoinData otherSideObject in contextData)
                {
                    if (JoinEvaluator.Evaluate(thisSideObject, otherSideObject, joinedAlready))
                    {
                        otherSideObject.Matched();

                        if (joinedAlready == false)
                        {
                            thisSideObject.Matched();
                            JoinEvaluator.AddToOutputBatch(
                                JoinEvaluator.Combine(thisSideObject, otherSideObject));
                        }
                    }

                    // With match-once, after the first match an outer context keeps scanning with
                    // joinedAlready set, so later hits mark context records matched without
                    // emitting rows; otherwise the scan stops. For example, a record x that
                    // matches A and B emits only x+A, and B is not later reported as unmatched.
                    if (MatchOnce && thisSideObject.IsMatched)
                    {
                        if (Context.Outer)
                            joinedAlready = true;
                        else
                            break;
                    }
                }

                if (Outer && thisSideObject.IsMatched == false)
                {
                    this.JoinEvaluator.AddToOutputBatch(this.JoinEvaluator.Combine(
                        thisSideObject, null));
                }
            }

            if (this.Context.Outer)
            {
                foreach (var contextSingle in contextData)
                {
                    if (contextSingle.IsMatched == false)
                    {
                        JoinEvaluator.AddToOutputBatch(this.JoinEvaluator.Combine(
                            null, contextSingle));
                    }
                    // Clearing the flags after each batch makes every context record eligible
                    // again for the next batch; without an outer context the flags are left set.
                    contextSingle.Unmatch();
                }
            }
        }
    }
}
