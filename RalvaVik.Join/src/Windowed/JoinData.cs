/*
 * Wraps one windowed record with a match flag that starts false by default and, once set, stays
 * set.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join.Windowed
{
    internal class JoinData : IJoinData
    {
        public Boolean IsMatched { get; private set; }

        public IDictionary<string, object> Value { get; }

        public JoinData(IDictionary<string, object> val)
        {
            this.Value = val;
        }

        public void Matched()
        {
            this.IsMatched = true;
        }
    }
}
