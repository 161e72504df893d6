/*
 * Exposes a record and its join match flag, which can only be set.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join
{
    internal interface IJoinData
    {
        IDictionary<String, Object> Value { get; }

        Boolean IsMatched { get; }

        void Matched();
    }
}
