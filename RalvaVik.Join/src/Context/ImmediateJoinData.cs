/*
 * Wraps one stream record for a single pass of the join; it starts unmatched and its flag can only
 * be set, never cleared.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join.Context
{
    internal class ImmediateJoinData : IJoinData
    {
        public Boolean IsMatched { get; private set; }
        public IDictionary<string, object> Value { get; }

        public ImmediateJoinData(IDictionary<string, object> val)
        {
            this.IsMatched = false;
            this.Value = val;
        }

        public void Matched()
        {
            this.IsMatched = true;
        }
    }
}
