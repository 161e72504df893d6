/*
 * Holds the current set of context records that stream batches are joined against; each received
 * batch replaces the previous set instead of adding to it.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join.Context
{
    internal class ContextSide : IJoinSide
    {
        public String Address { get; }

        public IReadOnlyDictionary<string, string> Select { get; }

        public Boolean Outer { get; }

        public ICollection<ContextJoinData> ContextData { get; private set; }

        public ContextSide(String address, IReadOnlyDictionary<String, String> select, Boolean outer)
        {
            this.Address = address;
            this.Select = select;

            // Starts empty, so stream records arriving before any context yield no matches.
            this.ContextData = Array.Empty<ContextJoinData>();

            this.Outer = outer;
        }

        public void Receive(IDictionary<String, Object>[] dataRecords)
        {
            this.ContextData = Array.ConvertAll(dataRecords, record => new ContextJoinData(record));
        }
    }
}
