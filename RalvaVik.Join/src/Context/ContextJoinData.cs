/*
 * Wraps one context-side record with a matched flag that, unlike the immediate wrapper, can be
 * cleared, so the same record is reused across stream batches.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join.Context
{
    internal class ContextJoinData : IJoinData
    {
        public Boolean IsMatched { get; private set; }
        public IDictionary<string, object> Value { get; }

        public ContextJoinData(IDictionary<string, object> val)
        {
            this.IsMatched = false;
            this.Value = val;
        }

        public void Matched()
        {
            this.IsMatched = true;
        }

        public void Unmatch()
        {
            this.IsMatched = false;
        }
    }
}
