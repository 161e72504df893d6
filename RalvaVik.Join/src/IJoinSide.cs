/*
 * One input of a join: its address, its field selection, and its record batch entry.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join
{
    internal interface IJoinSide
    {
        String Address { get; }
        IReadOnlyDictionary<string, string> Select { get; }
        void Receive(IDictionary<string, object>[] dataRecords);
    }
}
