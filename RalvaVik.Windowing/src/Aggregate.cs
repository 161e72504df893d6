/*
 * Collects incoming JSON events into time windows and, when a window closes, emits one record for
 * each distinct combination of grouping field values, holding the configured aggregate results.
 * Create reads the configuration and the parent's attributes. On the first non-empty batch,
 * Receive builds an Rx subject buffered by the configured time span. Each buffer goes to
 * WindowPublish, which groups the rows through TableExtensions and computes each function with
 * PerformAggregate. GetConfigurationTemplate, GetOutputAttributes and Validate run at design time,
 * and each one asks the parent for its output attributes through the
 * OnRequestParentOutputAttributes event.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using XMIoT.Framework.Settings.Enums;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Windowing
{
    public class Aggregate : IAgent, IReceivingAgent, IPublishesError
    {
        public long UniqueId { get; set; }
        /// <summary>
        /// Set by Create and replaced by GetOutputAttributes; Receive reads the window size and
        /// unit from it and the GroupBy property reads the grouping list from it.
        /// </summary>
        private Configuration config;

        #region Endpoints

        const string InputEndpoint = "Input";

        #endregion

        #region Initialisation Parameters
        const string GroupByParam = "GroupBy";
        const string AggregateFunctionsParam = "AggregateFunctions";
        const string FunctionParam = "Function";
        const string FunctionParameterParam = "FunctionParameter";
        const string AliasParam = "Alias";
        const string WindowSizeParam = "WindowSize";
        const string WindowUnitParam = "WindowUnit";

        #endregion

        #region Windows
        /// <summary>
        /// Fed by Receive and null until the first non-empty batch arrives, which is when the
        /// window is built.
        /// </summary>
        private Subject<JToken> windowInput;
        /// <summary>
        /// Time-buffered view of windowInput; its subscription is kept in windowSubscription so
        /// Destroy can stop it.
        /// </summary>
        private IObservable<IList<JToken>> windowResult;
        private IDisposable windowSubscription;
        #endregion

        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnErrorArgs> OnPublishError;

        public List<Attribute> inputAttributes;
        /// <summary>
        /// Each tuple holds the source field, the output alias and the function name, in that
        /// order, as Create reads them from the grid.
        /// </summary>
        private Tuple<string, string, string>[] functions;

        /// <summary>
        /// Recomputed on every read by splitting the comma-separated value, so "site,device" yields
        /// two field names.
        /// </summary>
        private string[] GroupBy => config[GroupByParam].Split(',');
        #region Populators
        public void Create(Configuration configuration)
        {
            config = configuration;
            // GetInputAttributes invokes OnRequestParentOutputAttributes directly, so a handler
            // must be attached before Create runs.
            inputAttributes = GetInputAttributes(InputEndpoint, config.Parameters).ToList();

            // The tuple order matters because WindowPublish reads Item1 as the column to
            // aggregate, Item2 as the output name and Item3 as the function.
            functions = new Grid() { Value = config[AggregateFunctionsParam] }.Rows.Select(row => new Tuple<string, string, string>(
                (string)row[FunctionParameterParam], // Parameter
                (string)row[AliasParam], // Name
                (string)row[FunctionParam] // Function
                )).ToArray();
        }

        /// <summary>
        /// The subscription is disposed before the subject, so WindowPublish is no longer called
        /// while the subject is torn down.
        /// </summary>
        public void Destroy()
        {
            //Dispose Windows
            windowSubscription?.Dispose();
            windowInput?.Dispose();
        }

        /// <summary>
        /// Fills the template with the given parameter values, then limits the GroupBy, function
        /// parameter and WindowSize choices to the parent's current attributes and drops selections
        /// that no longer exist.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            Settings settings = Settings.Parse(template);
            new Populator(parameters, true).Populate(settings);
            List<Option> options = GetInputAttributes(InputEndpoint, parameters).Select(i => new Option() { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();


            //Remove non-existent Grouping values
            TokenBox GroupBy = (TokenBox)settings.Find(GroupByParam);
            GroupBy.Options = new List<Option>(options);
            if (!string.IsNullOrEmpty(GroupBy.Value))
            {
                // Keeps only the names still offered; for example "a,b,c" with options a and c
                // becomes "a,c".
                GroupBy.Value = string.Join(",", GroupBy.Value.Split(',').Where(v => GroupBy.Options.Any(o => o.ValueMemeber == v)));
            }

            //Clear function parameters that are not among the input attributes
            Grid AggregateFunctions = (Grid)settings.Find(AggregateFunctionsParam);
            DropDown FunctionParameter = (DropDown)AggregateFunctions.Columns.First(s => s.Key == FunctionParameterParam);
            FunctionParameter.Options = new List<Option>(options);
            // A row whose parameter no longer names an input attribute gets null, so the grid
            // shows no selection; the edited rows are then serialised back into the grid value.
            List<IDictionary<string, object>> functions = AggregateFunctions.Rows.ToList();
            foreach (IDictionary<string, object> row in functions)
            {
                string parameter = (string)row[FunctionParameterParam];
                if (options.All(i => i.ValueMemeber != parameter))
                    row[FunctionParameterParam] = null;
            }
            AggregateFunctions.Value = JsonConvert.SerializeObject(functions);

            // WindowSize takes either a number or an attribute name. A non-numeric value that
            // names no current attribute is cleared, while a numeric value is left alone.
            DropDown WindowSize = (DropDown)settings.Find(WindowSizeParam);
            WindowSize.Options = new List<Option>(options);
            if (parameters.TryGetValue(WindowSizeParam, out string size))
            {
                if(!double.TryParse(size, out double result))
                {
                    if(!string.IsNullOrEmpty(WindowSize.Value) && !WindowSize.Options.Any(o => o.ValueMemeber == WindowSize.Value))
                    {
                        WindowSize.Value = "";
                    }
                }
            }

            return settings.ToString();
        }

        /// <summary>
        /// Raises the event and returns whatever the handler placed in ParentOutputs; the
        /// parameters argument is not used.
        /// </summary>
        public IEnumerable<Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            OnRequestParentOutputAttributesArgs args = new OnRequestParentOutputAttributesArgs(UniqueId, endpoint);
            OnRequestParentOutputAttributes(this, args);
            return args.ParentOutputs;
        }

        /// <summary>
        /// Replaces the stored config as a side effect. The outputs are the input attributes named
        /// in GroupBy, plus one attribute for each function row whose parameter matches an input
        /// name, named by the row's alias and typed by GetAggregateOutputType.
        /// </summary>
        public IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            config = new Configuration() { Parameters = parameters };
            IEnumerable<Attribute> inputs = GetInputAttributes(InputEndpoint, parameters);

            string[] GroupBy = config[GroupByParam].Split(',');
            Grid AggregateFunctions = new Grid() { Value = config[AggregateFunctionsParam] };
            IEnumerable<IDictionary<string, object>> aggregates = AggregateFunctions.Rows;
            IEnumerable<Attribute> outputs = inputs
                .Where(op => GroupBy.Contains(op.Name))
                .Union(
                    aggregates.Join(inputs, aggregate => aggregate[FunctionParameterParam], op => (object)op.Name, (aggregate, op) => GetAggregateOutputType(aggregate, op))
                );
            return outputs;
        }

        /// <summary>
        /// Matches what PerformAggregate returns: the statistical functions give doubles, the
        /// counts give longs, and MAX and MIN keep the input's type; an unknown function name
        /// throws.
        /// </summary>
        private static Attribute GetAggregateOutputType(IDictionary<string, object> row, Attribute input)
        {
            Types type;
            string function = (string)row[FunctionParam];
            switch (function)
            {
                case "AVG":
                case "STDEV":
                case "STDEVP":
                case "SUM":
                case "VAR":
                case "VARP":
                    type = Types.Double;
                    break;
                case "COUNT":
                case "COUNTDISTINCT":
                    type = Types.Long;
                    break;
                case "MAX":
                case "MIN":
                    type = input.Type;
                    break;
                default:
                    throw new Exception("Unknown aggregate function " + function);
            }
            return new Attribute((string)row[AliasParam], type);
        }
        #endregion
        #region Functions 

        /// <summary>
        /// An empty batch that arrives before any window exists creates nothing and pushes nothing.
        /// </summary>
        public void Receive(string endpointName, JArray events)
        {
            if (windowInput == null && events.Count > 0)
            {
                string WindowSize = config[WindowSizeParam];
                // A non-numeric size is taken as a field name and read from the first event, so
                // WindowSize "period" with {"period": 30} gives 30. If neither value parses, size
                // stays 0, GetTimeSpan throws, and the next batch tries again.
                if (!double.TryParse(WindowSize, out double size)) {
                    double.TryParse(events[0]?[WindowSize]?.ToString(), out size);
                }
                TimeSpan windowUnits = GetTimeSpan(config[WindowUnitParam], size.ToString());
                windowInput = new Subject<JToken>();
                // Buffer cuts by time, not by event count, and emits a list every span even when
                // nothing arrived; WindowPublish skips those empty lists.
                windowResult = windowInput.Buffer(windowUnits);
                windowSubscription = windowResult.Subscribe(WindowPublish);
            }
            foreach (JToken token in events)
                windowInput.OnNext(token);
        }

        public void Start()
        {
        }
        #endregion
        #region Validate Function
        /// <summary>
        /// Returns numbered messages, and an empty array means valid. It checks that grouping
        /// fields are given and exist, that no alias equals a grouping field, that function
        /// parameters exist, and that the unit is one GetTimeSpan handles.
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            List<string> errors = new List<string>();
            Attribute[] inputs = GetInputAttributes(InputEndpoint, parameters).ToArray();

            string[] groupFields = parameters.ContainsKey(GroupByParam) ? parameters[GroupByParam].Split(',') : Array.Empty<string>();
            if (groupFields.Any())
            {
                IEnumerable<string> missingGroupingFields = groupFields.Where(g => !inputs.Any(i => i.Name == g));
                if (missingGroupingFields.Any())
                {
                    // Numbering from the current count gives "Error 1", "Error 2" and so on, in
                    // the order the messages are added.
                    errors.Add($"Error {errors.Count + 1}: Grouping fields are missing from inputs - {string.Join(", ", missingGroupingFields)}");
                }
            }
            else
            {
                errors.Add($"Error {errors.Count + 1}: Grouping fields are required.");
            }

            string[] functionAliases = parameters.ContainsKey(AggregateFunctionsParam) ? new Grid() { Value = parameters[AggregateFunctionsParam] }.Rows.Select(a => (string)a[AliasParam]).ToArray() : Array.Empty<string>();
            IEnumerable<string> groupFieldsInFunction = groupFields.Where(g => functionAliases.Contains(g));
            if (groupFieldsInFunction.Any())
            {
                errors.Add($"Error {errors.Count + 1}: Grouping fields cannot be overwritten by aggregate function results - {string.Join(", ", groupFieldsInFunction)}");
            }

            string[] functionFields = parameters.ContainsKey(AggregateFunctionsParam) ? new Grid() { Value = parameters[AggregateFunctionsParam] }.Rows.Select(a => (string)a[FunctionParameterParam]).ToArray() : Array.Empty<string>();
            IEnumerable<string> missingFunctionsFields = functionFields.Where(p => !inputs.Any(i => i.Name == p));
            if (missingFunctionsFields.Any())
            {
                errors.Add($"Error {errors.Count + 1}: Function parameter fields are missing from inputs - {string.Join(", ", missingFunctionsFields)}");
            }

            // The list matches the unit cases in GetTimeSpan. When the key is absent, unit is null
            // and the message shows empty quotes.
            if (!parameters.TryGetValue(WindowUnitParam, out string unit) || !new[] { "day", "hour", "minute", "second", "millisecond", "microsecond", "nanosecond" }.Contains(unit))
            {
                errors.Add($"Error {errors.Count + 1}: \"{unit}\" is not a recognised unit of time.");
            }

            return errors.ToArray();
        }
        #endregion

        
        #region Utilites
        #region Publish
        /// <summary>
        /// Builds one output object per group, with the group values first and then each function
        /// result under its alias, and publishes them all as one array to "Output". Any exception
        /// raised during this publishes an error carrying the whole window instead.
        /// </summary>
        protected void WindowPublish(IList<JToken> window)
        {
            if (window.Count > 0)
            {
                try
                {
                    JArray windowJson = new JArray(window);
                    var tokens = new JArray();
                    // Split window into groups of rows
                    Dictionary<string, Tuple<Columns, Rows>> groupedWindow = windowJson.GroupByWithDictionary(GroupBy.ToList(), inputAttributes);
                    foreach (var grouping in groupedWindow)
                    {
                        JObject output = new JObject();

                        foreach (DataPoint column in grouping.Value.Item1.Get())
                        {
                            output.Add(column.Name, new JValue(column.Value));
                        }
                        foreach (var functionsTuple in functions)
                        {
                            // Pivot gathers the parameter column's values across the group's rows
                            // and skips any row that lacks it.
                            object calc = PerformAggregate(functionsTuple.Item3, grouping.Value.Item2.Pivot(functionsTuple.Item1));
                            output.Add(functionsTuple.Item2, new JValue(calc));
                        }
                        tokens.Add(output);
                    }
                    OnPublish(this, new OnPublishArgs(tokens, "Output"));
                }
                catch(Exception error)
                {
                    OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "RalvaVik.Windowing.Aggregate.WindowPublish", error.Message, error.InnerException?.Message, new JArray(window)));
                }
            }
        }
        #endregion

        private object PerformAggregate(string function, IEnumerable<object> sample)
        {
            // This is used to convert input values to a format that can be used with queries requiring numeric operations.
            List<double> numbers = new List<double>();
            foreach (dynamic val in sample)
            {
                try
                {
                    numbers.Add(Convert.ToDouble(val));
                }
                catch { }
            }
            switch (function)
            {
                case "AVG":
                    // Average throws InvalidOperationException when the list is empty, and
                    // WindowPublish reports that as a publish error.
                    return numbers.Average();
                case "COUNT":
                    return sample.Count();
                case "COUNTDISTINCT":
                    return sample.Distinct().Count();
                case "MAX":
                    // Max and Min compare the objects with the default comparer, so the values
                    // must be comparable with each other.
                    return sample.Max();
                case "MIN":
                    return sample.Min();
                case "STDEV":
                    return Math.Sqrt(Variance(numbers, false));
                case "STDEVP":
                    return Math.Sqrt(Variance(numbers, true));
                case "SUM":
                    return numbers.Sum();
                case "VAR":
                    return Variance(numbers, false);
                case "VARP":
                    return Variance(numbers, true);
                default:
                    throw new Exception("Unknown aggregate function " + function);
            }
        }
        /// <summary>
        /// Uses a one-pass running mean and a running sum of squared deviations, m2. For 2, 4, 6:
        /// mean 4, m2 8, sample variance 8/2 = 4, population variance 8/3. A single value returns 0
        /// instead of dividing by zero.
        /// </summary>
        public static double Variance(IEnumerable<double> source, bool wholePopulation)
        {
            int n = 0;
            double mean = 0;
            double m2 = 0;

            foreach (var number in source)
            {
                n++;
                double delta = number - mean;
                mean += delta / n;
                m2 += delta * (number - mean);
            }
            if (wholePopulation || n == 1)
                return m2 / (n);
            else
                return m2 / (n - 1);

        }

        /// <summary>
        /// Rejects sizes of zero or less. A tick is 100 ns, so microseconds are multiplied by 10
        /// (2.5 µs gives 25 ticks) and nanoseconds are divided by 100 and truncated (250 ns gives 2
        /// ticks). Under 100 ns would round down to zero ticks, so it throws instead.
        /// </summary>
        private TimeSpan GetTimeSpan(string unit, string size)
        {
            double value = double.Parse(size);
            if (value <= 0)
                throw new ArgumentOutOfRangeException("Window size cannot be negative or equal to zero.");
            switch (unit)
            {
                case "day":
                    return TimeSpan.FromDays(value);
                case "hour":
                    return TimeSpan.FromHours(value);
                case "minute":
                    return TimeSpan.FromMinutes(value);
                case "second":
                    return TimeSpan.FromSeconds(value);
                case "millisecond":
                    return TimeSpan.FromMilliseconds(value);
                case "microsecond":
                    return TimeSpan.FromTicks((long)(value * 10));
                case "nanosecond":
                    if (value >= 100)
                        return TimeSpan.FromTicks((long)(value / 100));
                    else
                        throw new ArgumentOutOfRangeException("The smallest amount of time capable of being processed is 100 nanoseconds");
                default:
                    throw new ArgumentOutOfRangeException($"{unit} is not a recognised unit of time");
            }
        }

        #endregion
    }
}
