/*
 * Stores named, optionally timestamped entries for each alert and aggregates them over a list of
 * alerts. An Alert keys its entries by name. Alerts averages the time between two named entries
 * and counts the alerts whose entry for a field has a value. Lookups that miss return null or
 * false instead of throwing, so alerts with differing entries can be aggregated together.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace RalvaVik.Recommendation.Calculations
{
    public class Alert
    {
        public DateTime? CreatedTime { get; set; }

        Dictionary<string, Entry> entries;

        public Alert()
        {
            entries = new Dictionary<string, Entry>();
        }

        public Alert(DateTime createdTime)
        {
            CreatedTime = createdTime;
            entries = new Dictionary<string, Entry>();
        }

        /// <summary>
        /// A repeated name makes Dictionary.Add throw ArgumentException, which is not caught, so
        /// each name can be added only once per alert.
        /// </summary>
        public void AddEntry(string name, DateTime? timestamp, object value = null)
        {
            entries.Add(name, new Entry { name = name, timestamp = timestamp, value = value });
        }

        public Entry GetEntry(string name)
        {
            try
            {
                return entries[name];
            }
            catch
            {
                return null;
            }
        }

        public TimeSpan? TimeFromAtoB(string a, string b)
        {
            try
            {
                DateTime? ad = entries[a].timestamp;
                DateTime? bd = entries[b].timestamp;

                // Yields b's timestamp minus a's: a at 10:00 and b at 10:05 gives +5 minutes. A
                // missing name or a null timestamp yields null.
                return (ad != null && bd != null) ? -(ad.Value - bd.Value) : (TimeSpan?)null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The argument is an entry name. The result is true only when that entry exists and its
        /// HasValue is true.
        /// </summary>
        public bool ContainsValue(string value)
        {
            if (entries.ContainsKey(value))
            {
                if (entries[value].HasValue)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
    }

    public class Alerts
    {
        public System.Collections.Generic.List<Alert> alerts;

        public int id;

        public Alerts(int id)
        {
            this.id = id;
            this.alerts = new System.Collections.Generic.List<Alert>();
        }

        public void Clear()
        {
            this.alerts.Clear();
        }

        public double? AverageTimeFromAtoB(string a, string b, Unit unit)
        {
            double total = 0.0;
            int count = 0;
            for (int i = 0; i < this.alerts.Count; i++)
            {
                // Alerts where the converted time is null are left out of the average: times 4,
                // null and 6 give 10 / 2 = 5.
                double? time = Extensions.Convert(unit, this.alerts[i].TimeFromAtoB(a, b));
                if (time != null)
                {
                    count++;
                    total += (double)time;
                }
            }

            // With no usable alert, the result is null rather than a division by zero.
            return count == 0 ? (double?)null : total / count;
        }

        public Newtonsoft.Json.Linq.JObject Counts(string commaSeparatedFields)
        {
            // Names are not trimmed, so "a, b" looks up " b". A name listed twice makes
            // JObject.Add throw.
            var values = commaSeparatedFields.Split(',');
            Newtonsoft.Json.Linq.JObject outputJson = new Newtonsoft.Json.Linq.JObject();

            int sum = 0;

            foreach (string val in values)
            {
                foreach (Alert alert in alerts)
                {
                    if (alert.ContainsValue(val))
                    {
                        sum++;
                    }
                }
                // Over three alerts where two have a value for "a", this adds "a": 2. The tally is
                // then reset for the next name.
                outputJson.Add(val, sum);
                sum = 0;
            }

            return outputJson;
        }
    }
}
