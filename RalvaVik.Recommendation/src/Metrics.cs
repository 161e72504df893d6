/*
 * A polling agent that counts or times recommendation alerts from the App Designer integration API
 * and publishes the result on the "Output" endpoint. GetConfigurationTemplate fills in the
 * settings form from the API: categories, their rules, and the field names offered to the Count
 * and Time settings. Create reads the saved configuration, builds the API client and the
 * Calculations object, and resolves the selected rules. Each Poll then clears the calculations,
 * resets the date range, loads alerts for those rules and publishes either a time or a count
 * result. Validate, GetOutputAttributes and GetConfigurationTemplate each replace the shared
 * config before reading it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using Unit = RalvaVik.Recommendation.Calculations.Unit;
using MetricType = RalvaVik.Recommendation.Calculations.MetricType;
using Calculations = RalvaVik.Recommendation.Calculations;
using AppDesigner.Integration.Api.Models;
using AppDesigner.Integration;
using AppDesigner.Integration.Api;
using Newtonsoft.Json.Linq;
using System.Globalization;

namespace RalvaVik.Recommendation
{
    public class Metrics : IAgent, IPollingAgent, IPublishesError, IUsesVariable
    {
        #region Constants

        private const string OutputEndpoint = "Output";
        private const string ATTRIBUTE_KEY = "Key";
        private const string ATTRIBUTE_URL = "Url";
        private const string ATTRIBUTE_RECOMMENDATION_ID = "RecommendationId";
        private const string ATTRIBUTE_RULE_IDS = "RuleIds";
        private const string ATTRIBUTE_FILTER = "Filter";
        private const string ATTRIBUTE_STATUS_FILTER = "StatusFilter";
        private const string ATTRIBUTE_INTERVAL_TYPE = "IntervalType";
        private const string ATTRIBUTE_INTERVAL_DURATION = "IntervalDuration";
        private const string ATTRIBUTE_INTERVAL_COUNT = "IntervalCount";
        private const string ATTRIBUTE_COUNT_TOKENBOX = "CountFields";
        private const string ATTRIBUTE_METRIC_TYPE = "MetricType";
        private const string ATTRIBUTE_GRID = "Alerts";
        private const string ATTRIBUTE_GRID_KEY = "Index";
        public const string ATTRIBUTE_GRID_FROM = "From";
        public const string ATTRIBUTE_GRID_TO = "To";
        private const string ATTRIBUTE_GRID_STATIC = "Static";
        public const string ATTRIBUTE_TIME_UNIT = "TimeUnit";
        #endregion
        #region Fields

        /// <summary>
        /// Built once in Create with IntervalCount + 1 intervals and emptied at the start of every
        /// Poll.
        /// </summary>
        private Calculations.Calculations metrics;
        private Configuration config;
        private AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI appDesignerApi;
        /// <summary>
        /// Starts empty and is filled only by Create when a recommendation is configured, so
        /// polling without one asks for alerts on an empty rule list.
        /// </summary>
        private List<Rule> selectedRules = new List<Rule>();
        private int lastXDays;
        /// <summary>
        /// Null when the status setting is blank; otherwise the parsed integer that Poll turns into
        /// an open/resolved flag.
        /// </summary>
        private int? statusFilter;
        /// <summary>
        /// Rows of the Alerts grid, each holding a From and a To field name that Create registers
        /// as one time metric.
        /// </summary>
        private IEnumerable<IDictionary<string, object>> alertDefinitions;

        #endregion
        #region Properties

        /// <summary>
        /// True only when the setting parses as a boolean and is true; a missing or malformed value
        /// selects the plain URL and key fields.
        /// </summary>
        private bool UseConnectionVariables => bool.TryParse(config["UseConnectionVariables"], out var useVariables) & useVariables;
        /// <summary>
        /// In both modes the stored key goes through decrypt, either after the variable is fetched
        /// or straight from the Key setting.
        /// </summary>
        private string Key => UseConnectionVariables ? GetVariableValue(config["vKey"], true) : decrypt(config[ATTRIBUTE_KEY]);
        private string Url => UseConnectionVariables ? GetVariableValue(config["vUrl"]) : config[ATTRIBUTE_URL];
        private string Fields => config[ATTRIBUTE_COUNT_TOKENBOX];
        /// <summary>
        /// Any value other than the four names, including a missing one, falls back to minutes.
        /// </summary>
        private Unit TimeUnit
        {
            get
            {
                switch (config[ATTRIBUTE_TIME_UNIT])
                {
                    case "Seconds":
                        return Unit.Seconds;
                    case "Minutes":
                        return Unit.Minutes;
                    case "Hours":
                        return Unit.Hours;
                    case "Days":
                        return Unit.Days;
                }

                return Unit.Minutes;
            }
        }
        /// <summary>
        /// Unlike TimeUnit there is no default: an unknown metric type throws, which Poll reports
        /// through OnPublishError.
        /// </summary>
        private MetricType MetricType
        {
            get
            {
                switch(config[ATTRIBUTE_METRIC_TYPE])
                {
                    case "Time":
                        return MetricType.Time;
                    case "Count":
                        return MetricType.Count;
                }

                throw new NotImplementedException("Error: Metric type " + config[ATTRIBUTE_METRIC_TYPE] + " is not yet implemented.");
            }
        }
        private string IntervalType => config[ATTRIBUTE_INTERVAL_TYPE];
        /// <summary>
        /// Yields 0 when the setting is missing or not an integer.
        /// </summary>
        private int IntervalDuration
        {
            get
            {
                var n = 0;
                int.TryParse(config[ATTRIBUTE_INTERVAL_DURATION], out n);
                return n;
            }
        }
        /// <summary>
        /// Yields 0 when missing or not an integer; callers add one, so the calculations always
        /// cover at least one interval.
        /// </summary>
        private int IntervalCount
        {
            get
            {
                var n = 0;
                int.TryParse(config[ATTRIBUTE_INTERVAL_COUNT], out n);
                return n;
            }
        }
        public long UniqueId { get; set; }

        #endregion
        #region Event Handlers

        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnErrorArgs> OnPublishError;
        public event EventHandler<OnVariableRequestArgs> OnVariableRequest;

        /// <summary>
        /// Returns whatever the host puts into DecryptedValue; with no handler attached the value
        /// passed in is not handed back.
        /// </summary>
        private string decrypt(string value)
        {
            var args = new OnDecryptRequestArgs(value);
            OnDecryptRequest?.Invoke(this, args);
            return args.DecryptedValue;
        }

        #endregion
        #region IAgent Implementation

        /// <summary>
        /// Rebuilds the settings form on every call: populates it from the saved parameters,
        /// toggles the connection fields, and, when a URL and key are present, reloads the
        /// category, rule and field options from the API.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = Settings.Parse(template);
            var populator = new Populator(parameters, true);

            populator.Populate(settings);
            config = new Configuration { Parameters = parameters };

            var cb_UseConnectionVariables = settings.Find("UseConnectionVariables") as CheckBox;
            var ddl_MetricType = settings.Find(ATTRIBUTE_METRIC_TYPE) as DropDown;
            var tb_AppDesignerUrl = settings.Find(ATTRIBUTE_URL) as TextBox;
            var tb_ApiKey = settings.Find(ATTRIBUTE_KEY) as TextBox;
            var vbUrl = settings.Find("vUrl") as VariableBox;
            var vbKey = settings.Find("vKey") as VariableBox;

            // Text boxes and variable boxes are shown and required in opposite modes, so exactly
            // one pair is edited at a time.
            tb_ApiKey.Visible = !cb_UseConnectionVariables.Value;
            tb_AppDesignerUrl.Visible = !cb_UseConnectionVariables.Value;
            tb_ApiKey.Required =
            tb_AppDesignerUrl.Required =
            !cb_UseConnectionVariables.Value;

            vbUrl.Visible = cb_UseConnectionVariables.Value;
            vbKey.Visible = cb_UseConnectionVariables.Value;
            vbKey.Required =
            vbUrl.Required =
            cb_UseConnectionVariables.Value;

            string url;
            string key;

            if (cb_UseConnectionVariables.Value)
            {
                // Variable values are fetched undecrypted here because the key is decrypted once
                // when the client is built.
                url = GetVariableValue(vbUrl.Value, false);
                key = GetVariableValue(vbKey.Value, false);
            }
            else
            {
                url = tb_AppDesignerUrl.Value;
                key = tb_ApiKey.Value;

            }            

            // Without both values the API is not contacted and the form comes back with only the
            // visibility changes applied.
            if (!string.IsNullOrEmpty(url) && !string.IsNullOrEmpty(key))
            {
                try
                {
                    var recommendationIdAttribute = settings.Find(ATTRIBUTE_RECOMMENDATION_ID) as TokenBox;
                    // Cleared so that a message left by an earlier failed call does not stay on
                    // the form.
                    recommendationIdAttribute.HelpText = string.Empty;
                    appDesignerApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(new Uri(url), new AppDesigner.Integration.Credentials(UniqueId, decrypt(key)));
                    var categories = appDesignerApi.GetRecommendationCategories();

                    // A first token that parses as a number marks older numeric Ids; they are
                    // mapped to UniversalIds. For example "12,15" becomes the UniversalIds of
                    // categories 12 and 15, and Ids with no matching category are dropped.
                    if (!string.IsNullOrWhiteSpace(recommendationIdAttribute.Value) && long.TryParse(recommendationIdAttribute.Value.Split(',').FirstOrDefault(), out var s))
                        recommendationIdAttribute.Value = string.Join(",", categories.Where(r => recommendationIdAttribute.Value.Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId.ToString()));

                    recommendationIdAttribute.Options = categories.Select(r => new Option { DisplayMemeber = r.Name, ValueMemeber = r.UniversalId.ToString() }).ToList();

                    var ruleIdAttribute = settings.Find(ATTRIBUTE_RULE_IDS) as TokenBox;
                    var statusFilterDropdown = settings.Find(ATTRIBUTE_STATUS_FILTER) as DropDown;
                    // Rules and status stay hidden until a category is chosen and its rules are
                    // loaded below.
                    ruleIdAttribute.Visible = false;
                    statusFilterDropdown.Visible = false;


                    if (!string.IsNullOrWhiteSpace(recommendationIdAttribute.Value))
                    {
                        // Drops any selected token that is no longer among the category options,
                        // so stale selections do not survive a reload.
                        recommendationIdAttribute.Value = string.Join(",", recommendationIdAttribute.Value.Split(',').Where(r => recommendationIdAttribute.Options.Any(o => r == o.ValueMemeber)));

                        var recommendations = categories.Where(r => recommendationIdAttribute.Value.Split(',').Contains(r.UniversalId.ToString())).Select(r => r.Id);
                        ruleIdAttribute.Options.Clear();

                        // Seeded with the two alert times Poll always records, then widened with
                        // every control name of the loaded rules.
                        var fieldNames = new HashSet<string> { "CreatedTime", "ResolvedTime" };
                        List<Rule> rules = new List<Rule>();

                        foreach (var recommendationId in recommendations)
                        {
                            var recs = appDesignerApi.GetAllRecommendations(recommendationId).ToList();
                            var ruleOptions = recs?.Select(r => new Option { DisplayMemeber = r.Name, ValueMemeber = r.UniversalId.ToString() }).ToList();

                            // Options are added only for a non-empty rule list, while rules and
                            // control names are gathered from every list.
                            if (recs != null && recs.Count() > 0)
                                ruleIdAttribute.Options.AddRange(ruleOptions);

                            rules.AddRange(recs);

                            recs.ForEach(rule => fieldNames.UnionWith(appDesignerApi.GetControls(rule.Id).Select(f => f.Name)));
                        }

                        // Same numeric-to-UniversalId conversion as for categories, matched
                        // against every rule loaded above.
                        if (!string.IsNullOrWhiteSpace(ruleIdAttribute.Value) && long.TryParse(ruleIdAttribute.Value.Split(',').FirstOrDefault(), out var q))
                            ruleIdAttribute.Value = string.Join(",", rules?.Where(r => ruleIdAttribute.Value.Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId.ToString()));

                        ruleIdAttribute.Visible = true;
                        statusFilterDropdown.Visible = true;

                        var alertsGrid = settings.Find(ATTRIBUTE_GRID) as Grid;
                        var tokenBox = settings.Find(ATTRIBUTE_COUNT_TOKENBOX) as TokenBox;
                        var timeUnit = settings.Find(ATTRIBUTE_TIME_UNIT) as DropDown;

                        if (ddl_MetricType.Value == "Time")
                        {
                            tokenBox.Visible = false;

                            alertsGrid.Visible = true;
                            timeUnit.Visible = true;

                            var grid = new JArray();
                            var index = 0;
                            // Each row is copied as strings while the Index column is renumbered
                            // in row order; rows holding 5, 2 and 9 become 0, 1 and 2.
                            foreach (var row in alertsGrid.Rows)
                            {
                                var o = new JObject();
                                foreach (var column in row)
                                {
                                    if (column.Key != ATTRIBUTE_GRID_KEY)
                                        o.Add(column.Key, column.Value.ToString());
                                    else
                                    {
                                        o.Add(column.Key, index.ToString());
                                        index++;
                                    }
                                }

                                grid.Add(o);
                            }

                            alertsGrid.Value = grid.ToString();

                            var alertsColumns = (settings.Find(ATTRIBUTE_GRID) as Grid).Columns.ToList();
                            // The From and To columns both offer the same field names, so any
                            // recorded time or control can start or end a measured span.
                            var filterFieldOptions = fieldNames.ToList().Select(rule => new Option { DisplayMemeber = rule, ValueMemeber = rule }).ToList();

                            (alertsColumns.Find(s => s.Key == ATTRIBUTE_GRID_FROM) as DropDown).Options = filterFieldOptions;
                            (alertsColumns.Find(s => s.Key == ATTRIBUTE_GRID_TO) as DropDown).Options = filterFieldOptions;

                        }
                        else if (ddl_MetricType.Value == "Count")
                        {
                            tokenBox.Visible = true;
                            alertsGrid.Visible = false;
                            timeUnit.Visible = false;

                            // Count mode offers the same field names in the token box instead of
                            // the grid.
                            var filterFieldOptions = fieldNames.ToList().Select(rule => new Option { DisplayMemeber = rule, ValueMemeber = rule }).ToList();

                            tokenBox.Options = filterFieldOptions;

                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure while talking to the API is shown as help text on both URL
                    // inputs, and the form is still returned.
                    tb_AppDesignerUrl.HelpText = vbUrl.HelpText = ex.Message;
                }
            }

            return settings.ToString();
        }

        /// <summary>
        /// Output columns depend only on the metric type and the chosen count fields, so no API
        /// call is needed.
        /// </summary>
        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            config = new Configuration { Parameters = parameters };
            return Calculations.Calculations.GetColumns(ParseMetricType(config[ATTRIBUTE_METRIC_TYPE]), Fields);
        }

        /// <summary>
        /// Must run before Poll: it sets up the client, the status filter, the Calculations object
        /// and the selected rules that Poll reads.
        /// </summary>
        public void Create(Configuration configuration)
        {
            config = configuration;
            appDesignerApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(new Uri(Url), new AppDesigner.Integration.Credentials(UniqueId, Key));
            // The look-back in days is worked out again on every poll, as the date range is.
            lastXDays = GetNumDays(IntervalType, IntervalDuration, IntervalCount);

            // int.Parse throws on a non-numeric value, so a malformed status setting stops Create.
            statusFilter = string.IsNullOrWhiteSpace(config[ATTRIBUTE_STATUS_FILTER]) ? null : (int?)int.Parse(config[ATTRIBUTE_STATUS_FILTER]);

            metrics = new Calculations.Calculations(IntervalCount + 1, IntervalDuration, MetricType, ParseIntervalType(IntervalType), TimeUnit);

            var recommendationIds = new List<long?>();
            var uIds = appDesignerApi.GetRecommendationCategories();
            // Category and rule settings accept either numeric Ids or UniversalIds, chosen by
            // whether the first token parses as a number.
            if (!string.IsNullOrEmpty(config[ATTRIBUTE_RECOMMENDATION_ID]))
            {
                if (long.TryParse(config[ATTRIBUTE_RECOMMENDATION_ID].Split(',').FirstOrDefault(), out var q))
                {
                    recommendationIds = config[ATTRIBUTE_RECOMMENDATION_ID].Split(',').Select(r => (long?)long.Parse(r)).ToList();
                }
                else
                {
                    recommendationIds = uIds.Where(r => config[ATTRIBUTE_RECOMMENDATION_ID].Split(',').Contains(r.UniversalId.ToString())).Select(r => r.Id).ToList();
                }

                var rules = new List<Rule>();
                foreach (var recommendationId in recommendationIds)
                {
                    rules.AddRange(appDesignerApi.GetAllRecommendations(recommendationId).ToList());
                }

                // Numeric rule tokens are matched on Id and anything else on UniversalId,
                // mirroring how the form converts them.
                if (long.TryParse(config[ATTRIBUTE_RULE_IDS].Split(',').FirstOrDefault(), out var ruleId))
                {
                    selectedRules = rules.Where(r => config[ATTRIBUTE_RULE_IDS].Split(',').Contains(r.Id.ToString())).ToList();

                }
                else
                {
                    selectedRules = rules.Where(r => config[ATTRIBUTE_RULE_IDS].Split(',').Contains(r.UniversalId.ToString())).ToList();
                }
            }

            // Count needs no setup here because its fields are passed in on each Poll.
            switch (MetricType)
            {
                case MetricType.Time:

                    var alertsGrid = new Grid { Value = config[ATTRIBUTE_GRID] };
                    alertDefinitions = alertsGrid.Rows;

                    foreach (var definition in alertDefinitions)
                    {
                        metrics.AddMetric(definition[ATTRIBUTE_GRID_FROM].ToString(), definition[ATTRIBUTE_GRID_TO].ToString());
                    }

                    break;
                case MetricType.Count:

                    break;
            }
        }


        public void Start()
        {
        }

        public void Poll()
        {
            try
            {
                // Clearing before loading keeps alerts from earlier polls out of this result.
                metrics.Clear();
                metrics.RecalculateDateRange(IntervalCount + 1, IntervalDuration);
                lastXDays = GetNumDays(IntervalType, IntervalDuration, IntervalCount);
                var data = new JArray();

                // A null or negative status means no status filter; otherwise Convert.ToBoolean
                // maps 0 to false and any other number to true.
                var alerts = appDesignerApi.GetRecommendationAlerts(selectedRules.Select(r => r.Id).ToList(), statusFilter == null || statusFilter < 0 ? (bool?)null : Convert.ToBoolean(statusFilter), null, lastXDays, config[ATTRIBUTE_FILTER]);
                foreach (var alert in alerts)
                {
                    // Every alert gets entries for CreatedTime, ResolvedTime and each control by
                    // name, which are the names offered as From, To and count fields.
                    var newAlert = new Calculations.Alert((DateTime)alert.CreatedTime);
                    newAlert.AddEntry("CreatedTime", alert.CreatedTime, (DateTime)alert.CreatedTime);
                    newAlert.AddEntry("ResolvedTime", alert.ResolvedTime, alert.ResolvedTime);

                    foreach (var controlValue in alert.ControlValue)
                    {
                        newAlert.AddEntry(controlValue.Control.Name, controlValue.LastModified, controlValue.Value);
                    }

                    metrics.AddAlert(newAlert);
                }

                // Only one result is published per poll, chosen by the configured metric type.
                switch (MetricType)
                {
                    case MetricType.Time:
                        OnPublish?.Invoke(this, new OnPublishArgs(metrics.CalculateTime(true), OutputEndpoint));
                        break;
                    case MetricType.Count:
                        OnPublish?.Invoke(this, new OnPublishArgs(metrics.CalculateCount(true, Fields), OutputEndpoint));
                        break;
                }
            }
            catch (Exception Ex)
            {
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "GetRecommendationAlerts", "Failed to Get Recommendation Alerts.", Ex.ToString(), null));
            }
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Numbers only the problems found, so if just the URL and rules are missing the messages
        /// read "Error 1" and "Error 2".
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            var n = 1;
            var results = new List<string>();

            config = new Configuration { Parameters = parameters };

            if (string.IsNullOrWhiteSpace(Url)) results.Add($"Error {n++}: App Designer URL is not specified.");
            if (string.IsNullOrWhiteSpace(Key)) results.Add($"Error {n++}: App Designer Key is not specified.");
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RECOMMENDATION_ID])) results.Add($"Error {n++}: Recommendation is not selected.");
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RULE_IDS])) results.Add($"Error {n++}: Rules are not specified.");
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_INTERVAL_TYPE])) results.Add($"Error {n++}: Interval Type is not specified.");
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_INTERVAL_DURATION])) results.Add($"Error {n++}: Interval Duration is not specified.");
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_INTERVAL_COUNT])) results.Add($"Error {n++}: Interval Count is not specified.");

            return results.ToArray();
        }

        #endregion
        #region Utility Functions

        /// <summary>
        /// The span is (count + 1) × duration units; for "Day" with count 3 and duration 7 that is
        /// 28. Week and Month measure back from the end of the current week or month to now, and
        /// any other type, including "Year", gives 0.
        /// </summary>
        public static int GetNumDays(string intervalType, int intervalDuration, int intervalCount)
        {
            var now = DateTime.Now;
            var calendar = CultureInfo.InvariantCulture.Calendar;

            var numDays = (intervalCount + 1) * intervalDuration;

            switch (intervalType)
            {
                case "Day":
                    return numDays;
                case "Week":
                    // Example for "Week" with count 1 and duration 1 on a Wednesday at noon: end
                    // is the coming Sunday at midnight, startDate is 14 days before it, and the
                    // result is 10 whole days.
                    var startOfWeek = StartOfWeek(now, DayOfWeek.Monday);
                    DateTime end = startOfWeek.AddDays(6);
                    var startDate = end.AddDays(-7 * numDays);

                    return (now - startDate).Days;

                case "Month":
                    // Example for "Month" with numDays 2 on 10 March at noon in a non-leap year:
                    // end is 31 March, startDate 31 January, giving 38 days.
                    var startOfMonth = new DateTime(now.Year, now.Month, 1);
                    end = startOfMonth.AddMonths(1);
                    end = end.AddDays(-1);
                    startDate = end.AddMonths(-1 * numDays);
                    return (now - startDate).Days;
            }

            return 0;
        }

        /// <summary>
        /// Case-insensitive; any other value throws.
        /// </summary>
        public static Calculations.MetricType ParseMetricType(string s)
        {
            switch (s.ToLower())
            {
                case "time":
                    return Calculations.MetricType.Time;
                case "count":
                    return Calculations.MetricType.Count;
            }

            throw new Exception("Metric Type " + s + " is not recognized.");
        }

        /// <summary>
        /// Asks the host for the variable through OnVariableRequest and decrypts the answer only
        /// when isEncrypted is set.
        /// </summary>
        public string GetVariableValue(string variableName, bool isEncrypted = false)
        {
            OnVariableRequestArgs args = new OnVariableRequestArgs(variableName);
            OnVariableRequest?.Invoke(this, args);
            return isEncrypted ? decrypt(args.Value) : args.Value;
        }

        #endregion
        #region Validation Funcitons

        /// <summary>
        /// Case-insensitive mapping to Calculations interval types; any other value throws.
        /// </summary>
        public static Calculations.IntervalType ParseIntervalType(string s)
        {
            switch (s.ToLower())
            {
                case "day":
                    return Calculations.IntervalType.Days;
                case "week":
                    return Calculations.IntervalType.Weeks;
                case "month":
                    return Calculations.IntervalType.Months;
                case "year":
                    return Calculations.IntervalType.Years;
            }

            throw new Exception("Interval Type " + s + " is not recognized.");
        }

        /// <summary>
        /// Steps back to the most recent startOfWeek at midnight. Wednesday with Monday gives diff
        /// (7 + 2) % 7 = 2; Sunday gives (7 − 1) % 7 = 6, so it goes back to the previous Monday.
        /// </summary>
        public static DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            int diff = (7 + (dt.DayOfWeek - startOfWeek)) % 7;
            return dt.AddDays(-1 * diff).Date;
        }

        #endregion
    }
}
