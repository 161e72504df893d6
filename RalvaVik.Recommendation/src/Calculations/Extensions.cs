/*
 * Convert turns an optional TimeSpan into a number in the chosen Unit, and EndOfDay gives the last
 * tick of a date, which RecalculateDateRange uses as each frame's later bound.
 */
using System;

namespace RalvaVik.Recommendation.Calculations {
    public static class Extensions
    {
        /// <summary>
        /// A null span gives null; for example, 90 minutes with Unit.Hours gives 1.5.
        /// </summary>
        public static double? Convert(this Unit unit, TimeSpan? timespan) {
            if (timespan.HasValue) {
                switch (unit) {
                    case Unit.Days:
                        return timespan?.TotalDays;
                    case Unit.Hours:
                        return timespan?.TotalHours;
                    case Unit.Minutes:
                        return timespan?.TotalMinutes;
                    case Unit.Seconds:
                        return timespan?.TotalSeconds;
                    default:
                        throw new NotImplementedException("timeframe unit " + unit.ToString() + " is not yet supported.");
                }
            }
            return null;
        }

        public static DateTime EndOfDay(this DateTime time) {
            // Midnight of the next day minus one tick, which is 23:59:59.9999999 on the same date.
            return time.Date.AddDays(1).AddTicks(-1);
        }
    }

    public enum Unit {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
