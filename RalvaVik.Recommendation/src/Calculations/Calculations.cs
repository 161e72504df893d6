/*
 * Splits the recent past into consecutive time frames ending today (UTC), files alerts into the
 * frame whose span holds their creation time, and turns each frame into JSON rows for a trend
 * report. The constructor runs RecalculateDateRange to build the frames and their Alerts buckets.
 * AddAlert and AddMetric then fill the shared state that CalculateTime (average transition time
 * per metric) or CalculateCount (counts per field) reads. Each row carries its percent change from
 * the frame enumerated before it, and the oldest frame is only a baseline and never emitted.
 */
using System;
using System.Collections.Generic;
using XMIoT.Framework;
using Newtonsoft.Json.Linq;

namespace RalvaVik.Recommendation.Calculations {
    public class Calculations
    {
        MetricType type;
        IntervalType intervalType;
        public int intervals;
        public int daysPerInterval;
        /// <summary>
        /// Counts alerts that AddAlert placed in a frame; alerts outside every frame are not
        /// counted.
        /// </summary>
        public int alertCount = 0;
        public int metricCount = 0;
        /// <summary>
        /// Id of the oldest frame, the baseline for the first percent change, which is never
        /// emitted as a row.
        /// </summary>
        public int reference;
        /// <summary>
        /// Entries are inserted oldest first, and the row builders compare each entry with the one
        /// enumerated before it.
        /// </summary>
        public Dictionary<TimeFrame, Alerts> alertsCollection;
        public List<Metric> metrics;
        public Unit unit;

        /// <summary>
        /// The fields must be set before RecalculateDateRange runs, because it reads intervalType
        /// and clears alertsCollection.
        /// </summary>
        public Calculations(int intervals, int intervalDuration, MetricType type, IntervalType intervalType, Unit unit) {
            alertsCollection = new Dictionary<TimeFrame, Alerts>();
            metrics = new List<Metric>();
            this.type = type;
            this.unit = unit;
            this.intervalType = intervalType;
            RecalculateDateRange(intervals, intervalDuration);
        }

        /// <summary>
        /// Rebuilds the frames back from today and drops every bucket along with its alerts. Frame
        /// 0 ends at the close of the current unit, and each later frame ends just before the
        /// previous one starts. Example with Days, intervals 3 and duration 2: frame 0 spans
        /// yesterday to today, frame 1 three to two days ago, frame 2 five to four days ago, and
        /// reference is 2.
        /// </summary>
        public void RecalculateDateRange(int intervals, int intervalDuration) {
            var runningDate = DateTime.UtcNow.Date;
            List<TimeFrame> times = new List<TimeFrame>();

            alertsCollection.Clear();
            for (int i = 0; i < intervals; i++) {
                switch (intervalType) {
                    case IntervalType.Days:
                        times.Add(new TimeFrame(runningDate.EndOfDay(), runningDate.Date.AddDays(-(intervalDuration - 1))));
                        runningDate = runningDate.AddDays(-intervalDuration);
                        break;
                    case IntervalType.Weeks:
                        // Weeks run Monday to Sunday: the frame ends on the Sunday of
                        // runningDate's week and starts on the Monday intervalDuration-1 weeks
                        // earlier.
                        times.Add(new TimeFrame(EndOfWeek(runningDate).EndOfDay(), StartOfWeek(runningDate).AddDays(-(intervalDuration - 1) * 7)));
                        runningDate = runningDate.AddDays(-intervalDuration * 7);
                        break;
                    case IntervalType.Months:
                        // Months and years likewise end at the close of the current unit and start
                        // on its first day intervalDuration-1 units back.
                        times.Add(new TimeFrame(EndOfMonth(runningDate).EndOfDay(),StartOfMonth(runningDate).AddMonths(-(intervalDuration-1))));
                        runningDate = runningDate.AddMonths(-intervalDuration);
                        break;
                    case IntervalType.Years:
                        times.Add(new TimeFrame(EndOfYear(runningDate).EndOfDay(),StartOfYear(runningDate).AddYears(-(intervalDuration-1))));
                        runningDate = runningDate.AddYears(-intervalDuration);
                        break;
                }
            }
            reference = times.Count - 1;

            // Each bucket is tagged with its frame index, so 0 is the current frame and the
            // highest index the oldest.
            for (int i = times.Count-1; i >= 0; i--) {
                alertsCollection.Add(times[i], new Alerts(i));
            }

        }

        /// <summary>
        /// Files the alert in the first frame whose half-open span holds its creation time. For a
        /// positive duration the frames don't overlap, so at most one can match. Returns false when
        /// the alert falls in no frame.
        /// </summary>
        public bool AddAlert(Alert alert) {
            foreach (var alerts in alertsCollection) {
                var time = alerts.Key;
                if (time.In(alert.CreatedTime.Value)) {
                    alertCount++;
                    alerts.Value.alerts.Add(alert);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each registered from/to pair yields one row per frame in CalculateTime.
        /// </summary>
        public void AddMetric(string from, string to) {
            metricCount++;
            metrics.Add(new Metric { from = from, to = to });
        }

        /// <summary>
        /// Builds one row per frame and metric, with frames in enumeration order and metrics in
        /// registration order. With 3 frames and 2 metrics it builds 6 rows and returns the 4 that
        /// belong to non-reference frames.
        /// </summary>
        public JArray CalculateTime(bool arrowNullOnZero) {
            JArray rows = new JArray();
            
            Alerts previous = null;

            foreach (var alerts in alertsCollection) {
                        
                for (int i = 0; i < metrics.Count; i++) {
                    JObject row = new JObject();
                    row.Add("TimeFrameStart", alerts.Key.earlierDate.ToShortDateString());
                    row.Add("TimeFrameEnd", alerts.Key.laterDate.ToShortDateString());
                    row.Add("Metric", metrics[i].ToString());
                    row.Add("Index", alerts.Value.id);
                    row.Add("TransitionAverage", alerts.Value.AverageTimeFromAtoB(metrics[i].from, metrics[i].to, unit));

                    // For the first enumerated frame, previous is still null, which gives a null
                    // change.
                    var change = PercentChangeFromPreviousTime(alerts.Value, previous, metrics[i], arrowNullOnZero);
                    row.Add("PercentChange", change.Item1);
                    row.Add("ChangeDirection", change.Item2);

                    if (alerts.Value.id != reference) {//do not include the reference time frame
                        rows.Add(row);
                    }
                }

                // Set after the metric loop so that every metric of the next frame compares
                // against this frame.
                previous = alerts.Value;
            }

            return rows;
        }

        /// <summary>
        /// Builds one row per frame, with _Count, _PercentChange and _ChangeDirection columns for
        /// each key that Alerts.Counts returns.
        /// </summary>
        public JArray CalculateCount(bool arrowNullOnZero, string commaSeparatedFields) {
            JArray rows = new JArray();
            JObject previous = null;

            foreach (var alerts in alertsCollection) {
                JObject row = new JObject();
                row.Add("TimeFrameStart", alerts.Key.earlierDate.ToShortDateString());
                row.Add("TimeFrameEnd", alerts.Key.laterDate.ToShortDateString());
                row.Add("Index", alerts.Value.id);

                foreach (var column in alerts.Value.Counts(commaSeparatedFields)) {
                    row.Add(column.Key + "_Count", column.Value);
                    // The change is read from the counts stored in this row and the previous row,
                    // so the previous row must hold a count under the same key.
                    var change = PercentChangeFromPreviousCount(row, previous, column.Key, arrowNullOnZero);
                    row.Add(column.Key + "_PercentChange", change.Item1);
                    row.Add(column.Key + "_ChangeDirection", change.Item2);
                }

                if (alerts.Value.id != reference) {//do not include the reference time frame
                    rows.Add(row);
                }

                previous = row;
            }

            return rows;
        }

        /// <summary>
        /// Returns the absolute percent and its direction separately. If there is no previous frame
        /// or either average is null, it returns (null, "null"). If the previous average is 0, the
        /// percent is the current average times 100, e.g. 2.5 gives 250 Up. Otherwise a previous 4
        /// and current 3 give -25, returned as 25 Down.
        /// </summary>
        private Tuple<double?, string> PercentChangeFromPreviousTime(Alerts current, Alerts previous, Metric metric, bool nullOnZero) {
            double? currentAverage = current.AverageTimeFromAtoB(metric.from, metric.to, unit);
            double? previousAverage = 0d;
            double percent;
            if (previous != null) {
                previousAverage = previous.AverageTimeFromAtoB(metric.from, metric.to, unit);
            }
            else {
                return new Tuple<double?, string>(null, "null");
            }
            string direction = "";
            if (currentAverage.HasValue && previousAverage.HasValue) {
                if (previousAverage == 0d) {//check to avoid divide by zero exception
                    percent = currentAverage.Value * 100;
                    direction = Direction(percent, nullOnZero);
                } else {
                    percent = (currentAverage.Value - previousAverage.Value) / previousAverage.Value * 100;
                    direction = Direction(percent, nullOnZero);
                }

            } else {
                return new Tuple<double?, string>(null, "null");
            }
            return new Tuple<double?, string>(Math.Abs(percent), direction);

        }

        /// <summary>
        /// As in the time variant, the direction follows the sign of the change in count.
        /// </summary>
        private Tuple<double?, string> PercentChangeFromPreviousCount(JObject current, JObject previous, string field, bool nullOnZero) {
            // The counts are parsed back from the rows' JSON text. A previous 4 and current 6 give
            // 50 Up, and a previous 0 and current 3 give 300 Up.
            int currentValue = int.Parse(current[field + "_Count"].ToString());
            int previousValue = 0;
            if (previous != null) {
                previousValue = int.Parse(previous[field + "_Count"].ToString());
            }
            else {
                return new Tuple<double?, string>(null, "null");
            }
            double percent;

            string direction = "";
            if (current != null && previous != null) {
                if (previousValue == 0) {//check to avoid divide by zero exception
                    percent = currentValue * 100;
                    direction = Direction(percent, nullOnZero);
                }
                else {
                    percent = ((double)currentValue - previousValue) / previousValue * 100;
                    direction = Direction(percent, nullOnZero);
                }

            }
            else {
                return new Tuple<double?, string>(null, "null");
            }
            return new Tuple<double?, string>(Math.Abs(percent), direction);
        }

        /// <summary>
        /// Empty previous text or equal values give "null"; otherwise the result is Up or Down,
        /// depending on which value is larger.
        /// </summary>
        private string Direction(double current, string previous, bool nullOnZero) {
            if (previous == "") {
                return "null";
            }
            if (current > double.Parse(previous)) {
                return "Up";
            }
            else if(double.Parse(previous) > current){
                return "Down";
            }
            return "null";
        }

        /// <summary>
        /// Positive is Up, and zero is "null" only when nullOnZero is set. Anything else, including
        /// zero when the flag is off, is Down.
        /// </summary>
        private string Direction(double value, bool nullOnZero) {
            if (value > 0) {
                return "Up";
            }else if (nullOnZero && value == 0) {
                return "null";
            }

            return "Down";
        }

        /// <summary>
        /// Count always gets the four fixed columns. Only a non-empty specifiedFields adds three
        /// columns per comma-separated piece, named exactly as split, so spaces around commas stay
        /// in the names.
        /// </summary>
        public static List<XMIoT.Framework.Attribute> GetColumns(MetricType type, string specifiedFields = "") {
            List<XMIoT.Framework.Attribute> columns = new List<XMIoT.Framework.Attribute>();
            switch (type) {
                case MetricType.Time:
                    columns.Add(new XMIoT.Framework.Attribute("TimeFrameStart", XMIoT.Framework.Settings.Enums.Types.String));
                    columns.Add(new XMIoT.Framework.Attribute("TimeFrameEnd", XMIoT.Framework.Settings.Enums.Types.String));
                    columns.Add(new XMIoT.Framework.Attribute("Index", XMIoT.Framework.Settings.Enums.Types.Int));
                    columns.Add(new XMIoT.Framework.Attribute("Metric", XMIoT.Framework.Settings.Enums.Types.String));
                    columns.Add(new XMIoT.Framework.Attribute("TransitionAverage", XMIoT.Framework.Settings.Enums.Types.Double));
                    columns.Add(new XMIoT.Framework.Attribute("PercentChange", XMIoT.Framework.Settings.Enums.Types.Double));
                    columns.Add(new XMIoT.Framework.Attribute("ChangeDirection", XMIoT.Framework.Settings.Enums.Types.String));
                    return columns;
                case MetricType.Count:
                    columns.Add(new XMIoT.Framework.Attribute("TimeFrameStart", XMIoT.Framework.Settings.Enums.Types.String));
                    columns.Add(new XMIoT.Framework.Attribute("TimeFrameEnd", XMIoT.Framework.Settings.Enums.Types.String));
                    columns.Add(new XMIoT.Framework.Attribute("Index", XMIoT.Framework.Settings.Enums.Types.Int));
                    columns.Add(new XMIoT.Framework.Attribute("Metric", XMIoT.Framework.Settings.Enums.Types.String));
                    if (specifiedFields != "") {//only show specified fields
                        string[] fields = specifiedFields.Split(',');
                        foreach (var field in fields) {
                            columns.Add(new XMIoT.Framework.Attribute(field + "_Count", XMIoT.Framework.Settings.Enums.Types.Double));
                            columns.Add(new XMIoT.Framework.Attribute(field + "_PercentChange", XMIoT.Framework.Settings.Enums.Types.Double));
                            columns.Add(new XMIoT.Framework.Attribute(field + "_ChangeDirection", XMIoT.Framework.Settings.Enums.Types.String));
                        }
                    }
                    return columns;
                default:
                    throw new NotImplementedException("Metric type " + type.ToString() + " is not yet implemented.");
            }
        }

        /// <summary>
        /// Empties each frame's bucket but keeps the frames, so alerts can be added again without
        /// rebuilding the range.
        /// </summary>
        public void Clear() {
            foreach (var alerts in alertsCollection) {
                alerts.Value.Clear();
            }
        }

        /// <summary>
        /// Calculates the date at the end of a week for a givent date...used for agregating weekly trend data.
        /// </summary>
        /// <param name="dateTime">the date to analyze</param>
        /// <returns>The last day (Sunday) of the week being checked</returns>
        public DateTime EndOfWeek(DateTime dateTime) {
            return StartOfWeek(dateTime).AddDays(6);
        }
        /// <summary>
        /// Calculates the date at the beginning of a week for a givent date...used for agregating weekly trend data.
        /// </summary>
        /// <param name="dateTime">the date to analyze</param>
        /// <returns>The first day (Monday) of the week being checked</returns>
        public DateTime StartOfWeek(DateTime dateTime) {
            // DayOfWeek numbers Sunday 0, so subtracting one makes Monday 0, and Sunday's -1 wraps
            // to 6. A Wednesday gives 2 and steps back to Monday.
            int currentDayIndex = ((int)dateTime.DayOfWeek - 1);
            if (currentDayIndex < 0) {
                currentDayIndex += 7;
            }
            return dateTime.AddDays(-1 * currentDayIndex).Date;
        }

        public DateTime StartOfMonth(DateTime dateTime) {
            return new DateTime(dateTime.Year, dateTime.Month, 1);
        }

        public DateTime EndOfMonth(DateTime dateTime) {
            // The first of the next month minus one day is this month's last day whatever its
            // length, e.g. the 28th or 29th for February.
            DateTime interimDate = StartOfMonth(dateTime);
            interimDate = interimDate.AddMonths(1);
            return (interimDate.AddDays(-1));
        }

        public DateTime StartOfYear(DateTime dateTime) {
            return (new DateTime(dateTime.Year, 1, 1));
        }

        public DateTime EndOfYear(DateTime dateTime) {
            return (new DateTime(dateTime.Year, 12, 31));
        }
    }

    /// <summary>
    /// ToString gives the row's Metric label, e.g. from "A" and to "B" give "AToB".
    /// </summary>
    public struct Metric {
        public string from;
        public string to;

        public override string ToString() {
            return from+"To"+to;
        }
    }

    public struct TimeFrame {
        public DateTime earlierDate;
        public DateTime laterDate;

        /// <summary>
        /// Takes the two dates in either order and stores the smaller one as earlierDate.
        /// </summary>
        public TimeFrame(DateTime date1, DateTime date2) {
            if (date1 < date2) {
                earlierDate = date1;
                laterDate = date2;
            }
            else {
                earlierDate = date2;
                laterDate = date1;
            }
        }

        /// <summary>
        /// Only the default flags are supported. The span is half-open: a time equal to earlierDate
        /// is in, and one equal to laterDate is out.
        /// </summary>
        public bool In(DateTime time, bool earlierInclusive = true, bool laterInclusive = false) {
            if ((earlierInclusive && !laterInclusive)) {
                return (time >= earlierDate && time < laterDate);
            }
            else if ((earlierInclusive && laterInclusive)) {
                throw new NotImplementedException();
            }
            else {
                throw new NotImplementedException();
            }
        }

        public override string ToString() {
            return earlierDate.ToShortDateString() + " - " + laterDate.ToShortDateString();
        }
    }

    public enum IntervalType {
        Days,
        Weeks,
        Months,
        Years
    }

    public enum MetricType {
        Time,
        Count
    }
}
