/*
 * Groups incoming JSON events into windows, either by elapsed time or by event count, and
 * publishes each non-empty window as one JArray. Receive sends each event to a per-partition Rx
 * Subject. The subject and a Buffer subscription that calls WindowPublish are created the first
 * time a partition key appears. Optional distinct filtering drops an event whose chosen field
 * value was already seen in that partition since WindowPublish last cleared its list. Create must
 * run before Receive or Destroy, because it builds the shared collections those methods use.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Windowing
{
    public class Window : IAgent, IReceivingAgent
    {
        #region Variables
        private const string InputEndpoint = "Input";
        private const string WindowOperationTypeParam = "Type";
        private const string WindowSizeParam = "WindowSize";
        private const string WindowUnitParam = "WindowUnit";
        private const string EnablePartitionParam = "EnablePartition";
        private const string PartitionByParam = "PartitionBy";
        private const string EnableDistinctParam = "EnableDistinct";
        private const string DistinctByParam = "DistinctBy";

        private Configuration config;
        private IList<IDisposable> windowSubscriptions;
        /// <summary>
        /// One subject per partition key, or the single key "Default" when partitioning is off;
        /// entries are never removed, so each key keeps its subject and subscription until Destroy.
        /// </summary>
        private IDictionary<string, Subject<JToken>> partitions;
        /// <summary>
        /// Per-partition values of the DistinctBy field passed through in the current window;
        /// locked because time-based buffers call WindowPublish from a scheduler thread while
        /// Receive adds entries.
        /// </summary>
        private Dictionary<string, IList<string>> distinctValues;
        #endregion

        #region Interfaces
        public long UniqueId { get; set; }

        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        #endregion

        #region IAgent
        public void Create(Configuration configuration)
        {
            config = configuration;
            partitions = new Dictionary<string, Subject<JToken>>();
            distinctValues = new Dictionary<string, IList<string>>();
            windowSubscriptions = new List<IDisposable>();
        }
        /// <summary>
        /// Disposes the buffer subscriptions before the subjects, so nothing is published once
        /// teardown starts.
        /// </summary>
        public void Destroy()
        {
            foreach (var subscription in windowSubscriptions)
                subscription?.Dispose();
            foreach (var partition in partitions.Values)
                partition?.Dispose();
        }
        /// <summary>
        /// Fills the template's settings from the saved parameters, then sets which dropdowns are
        /// visible and what options they offer, and returns the settings serialised again.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = Settings.Parse(template);

            var populator = new Populator(parameters, true);
            populator.Populate(settings);

            var windowTypeSetting = settings.Find(WindowOperationTypeParam) as DropDown;
            var unitSetting = settings.Find(WindowUnitParam) as DropDown;

            // A blank type defaults to Time, matching Receive, which also treats a blank type as a
            // time window.
            if (string.IsNullOrWhiteSpace(windowTypeSetting.Value))
                windowTypeSetting.Value = "Time";

            // Only time windows use a unit; count windows read WindowSize as a number of events.
            unitSetting.Visible = windowTypeSetting.Value == "Time";

            var enablePartition = settings.Find(EnablePartitionParam) as CheckBox;
            var partitionBy = settings.Find(PartitionByParam) as DropDown;
            partitionBy.Visible = enablePartition.Value;
            if (partitionBy.Visible)
            {
                // The choices are the names of the fields the parent sends on the Input endpoint.
                partitionBy.Options = GetOutputAttributes(InputEndpoint, parameters).Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();
                if (!partitionBy.Options.Any(c => c.ValueMemeber == partitionBy.Value))//Value was from another connector and is not valid for this one.
                    partitionBy.Value = null;
            }

            var enableDistinct = settings.Find(EnableDistinctParam) as CheckBox;
            var distinctBy = settings.Find(DistinctByParam) as DropDown;
            distinctBy.Visible = enableDistinct.Value;
            if (distinctBy.Visible)
            {
                distinctBy.Options = GetOutputAttributes(InputEndpoint, parameters).Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();
                if (!distinctBy.Options.Any(c => c.ValueMemeber == distinctBy.Value))//Value was from another connector and is not valid for this one.
                    distinctBy.Value = null;
            }

            return settings.ToString();
        }
        public IEnumerable<Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // The parent's field list comes back through whatever handler fills ParentOutputs on
            // the shared args object.
            var args = new OnRequestParentOutputAttributesArgs(UniqueId, endpoint);
            OnRequestParentOutputAttributes(this, args);
            return args.ParentOutputs;
        }
        public IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // Windows republish events unchanged, so the output fields are the input fields
            // whatever endpoint is asked for.
            return GetInputAttributes(InputEndpoint, parameters);
        }
        public void Receive(string endpointName, JArray events)
        {
            foreach (var e in events)
            {
                // Partition key: the PartitionBy field as a string, or "" if the event lacks it,
                // or "Default" when partitioning is off; with PartitionBy "site", an event
                // {"site":"A"} goes to partition "A".
                var partition = bool.Parse(config[EnablePartitionParam] ?? "False") ? e[config[PartitionByParam]]?.ToString() ?? "" : "Default";
                Subject<JToken> subject;
                IList<string> seenValues;

                if (!partitions.Keys.Contains(partition))
                {
                    var partitionSubject = new Subject<JToken>();
                    // Any type other than blank or "Time" gives a count window.
                    if (string.IsNullOrWhiteSpace(config[WindowOperationTypeParam]) || config[WindowOperationTypeParam] == "Time")
                    {
                        // For example, unit "second" and size "5" make the buffer emit every five
                        // seconds the events received in that span, possibly none.
                        var timespan = GetTimeSpan(config[WindowUnitParam], config[WindowSizeParam]);
                        var window = partitionSubject.Buffer(timespan);
                        windowSubscriptions.Add(
                            window.Subscribe(WindowPublish));
                    }
                    else//Count
                    {
                        var count = partitionSubject.Repeat();
                        // Buffer(n) emits after every n events; with size 3, events 1–3 form one
                        // window and 4–6 the next, and a missing size means one event per window.
                        var window = count.Buffer(int.Parse(config[WindowSizeParam] ?? "1"));
                        windowSubscriptions.Add(
                           window.Subscribe(WindowPublish));
                    }
                    // The key is registered only after its subscription exists, so this first
                    // event reaches the buffer.
                    partitions.Add(partition, partitionSubject);
                    lock (distinctValues)
                        distinctValues.Add(partition, new List<string>());
                }

                subject = partitions[partition];
                seenValues = distinctValues[partition];

                // When distinct is enabled, an event whose DistinctBy value is already listed is
                // skipped; a missing field counts as null, so at most one such event passes per
                // window. For example, values x, y, x in one window let only the first two
                // through.
                if (bool.Parse(config[EnableDistinctParam] ?? "False"))//Distinct
                {
                    var distinctField = e[config[DistinctByParam]]?.ToString();
                    lock (distinctValues)
                    {
                        if (seenValues.Contains(distinctField))
                            continue;//Distinct
                        seenValues.Add(distinctField);
                    }
                }

                // Pushing into the subject feeds the buffer, which later hands the collected list
                // to WindowPublish.
                subject.OnNext(e);
            }
        }
        public void Start()
        {
        }
        protected virtual void WindowPublish(IList<JToken> window)
        {
            // Time buffers can fire with no events; those are not published and do not reset the
            // distinct list.
            if (window.Count > 0)
            {
                if (bool.Parse(config[EnableDistinctParam] ?? "False"))
                {
                    // The partition is worked out again from the window's first event by the same
                    // rule as Receive, since every event in a buffer came from one partition.
                    var partition = bool.Parse(config[EnablePartitionParam] ?? "False") ? window.First()[config[PartitionByParam]]?.ToString() ?? "" : "Default";
                    lock (distinctValues)
                        distinctValues[partition]?.Clear();
                }
                // The whole window goes out as one JArray in arrival order.
                OnPublish(this, new OnPublishArgs(JArray.FromObject(window)));
            }
        }
        #endregion

        #region IConfigurable

        /// <summary>
        /// Returns numbered error messages, empty when valid: the size must parse as a number, and
        /// nanosecond windows must be at least 100.
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            var validationResults = new List<string>();
            if (!double.TryParse(parameters[WindowSizeParam], out double size))
                validationResults.Add(String.Format("Error {0}: Window Size is not a valid number.", validationResults.Count + 1));
            else if (parameters[WindowUnitParam] == "nanosecond" && size < 100)
                validationResults.Add(String.Format("Error {0}: 100 nanoseconds is the minimum window size.", validationResults.Count + 1));

            return validationResults.ToArray();
        }
        /// <summary>
        /// Turns the configured unit and size into a TimeSpan; sizes of zero or below, or an
        /// unknown unit, throw on the first event of a new partition.
        /// </summary>
        private TimeSpan GetTimeSpan(string unit, string size)
        {
            var doubleSize = double.Parse(size);
            if (doubleSize <= 0)
                throw new ArgumentOutOfRangeException("Window size cannot be negative or equal to zero.");
            switch (unit)
            {
                case "day":
                    return TimeSpan.FromDays(doubleSize);
                case "hour":
                    return TimeSpan.FromHours(doubleSize);
                case "minute":
                    return TimeSpan.FromMinutes(doubleSize);
                case "second":
                    return TimeSpan.FromSeconds(doubleSize);
                case "millisecond":
                    return TimeSpan.FromMilliseconds(doubleSize);
                case "microsecond":
                    // One tick is 100 nanoseconds, so 2.5 microseconds becomes 25 ticks.
                    return TimeSpan.FromTicks((long)(doubleSize * 10));
                case "nanosecond":
                    if (doubleSize < 100)
                        throw new ArgumentOutOfRangeException("The smallest amount of time capable of being processed is 100 nanoseconds");
                    else//time span goes to a min of 100 nanoseconds (one tick);
                        return TimeSpan.FromTicks((long)(doubleSize / 100));
                default:
                    throw new ArgumentOutOfRangeException(unit + " is not a recognised unit of time");
            }
        }
        #endregion

    }
}
