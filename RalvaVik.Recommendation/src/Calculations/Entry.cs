/*
 * Holds one named, optionally timestamped value with its framework type; HasValue is false when
 * the value is null.
 */
using XMIoT.Framework.Settings.Enums;
using System;

namespace RalvaVik.Recommendation.Calculations {
    public class Entry
    {
        public string name;
        public DateTime? timestamp;
        public object value;
        public Types type;
        public bool HasValue => value != null;
    }
}
