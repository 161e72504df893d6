/*
 * Reads recommendation alerts from a remote integration API and publishes them as flat JSON rows,
 * with an optional per-interval summary, as a polling agent for the host framework.
 * GetConfigurationTemplate builds the settings form step by step: connection, then categories,
 * recommendations, rules and finally control fields, each list narrowed by the previous choice.
 * GetOutputAttributes and Validate describe and check the resulting configuration. Create must run
 * before Poll, because it builds the API client and fills the shared recommendations and rules
 * lists that Poll reads. Each Poll fetches alerts for those rules, flattens them with their
 * control values, and publishes the summary before the detail rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using XMIoT.Framework.Settings.Enums;
using AppDesigner.Integration.Api;
using AppDesigner.Integration;
using System.Net.Http;
using System.Data.SqlClient;
using Microsoft.Rest;
using Microsoft.Rest.TransientFaultHandling;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AppDesigner.Integration.Api.Models;
using System.Data;
using System.Text.RegularExpressions;
using RalvaVik.ExpressionParser;

namespace RalvaVik.Recommendation
{
    /// <summary>
    /// Host-facing agent whose instance state (config, API client, recommendation and rule lists,
    /// summary column map) is shared across the host's calls, so each entry point first resets
    /// config from the parameters it receives.
    /// </summary>
    public class Read : IAgent, IPollingAgent, IPublishesError, IUsesVariable
    {
        /// <summary>
        /// Endpoint names used both when describing attributes and when publishing, so a rename
        /// must change both sides together.
        /// </summary>
        const string OutputEndpoint = "Output";
        const string SummaryEndpoint = "Summary";

        /// <summary>
        /// Setting keys looked up in the configuration and in the settings template; they must
        /// match the template's control names exactly.
        /// </summary>
        const string ATTRIBUTE_KEY = "Key";
        const string ATTRIBUTE_URL = "Url";
        const string ATTRIBUTE_RECOMMENDATION_ID = "RecommendationId";
        const string ATTRIBUTE_RECOMMENDATION_CATEGORY = "RecCategories";
        const string ATTRIBUTE_RULE_IDS = "RuleIds";
        const string ATTRIBUTE_FILTER = "Filter";
        const string ATTRIBUTE_STATUS_FILTER = "StatusFilter";
        const string ATTRIBUTE_LAST_X_DAYS = "LastXDays";
        const string ATTRIBUTE_INCLUDE_SUMMARY = "IncludeSummary";
        const string ATTRIBUTE_INTERVAL_TYPE = "IntervalType";
        const string ATTRIBUTE_SUMMARY_COLS = "SummaryColumns";
        const string ATTRIBUTE_FIELDS = "AdditionalFields";
        const string ATTRIBUTE_GROUP_RULES_SUMMARY = "GroupRulesInSummary";
        const string WORK_INSTRUCTION = "WorkInstruction";
        const string WORK_INSTRUCTION_Key = "IncludeWorkInstructions";
        const string RULE_ICON_Key = "IncludeRuleIcon";
        const string ATTRIBUTE_Filter_By_Categories = "FilterByCategories";
        const string ATTRIBUTE_Hidden_Filter_By_Categories = "HiddenFilterByCategories";
        const string ATTRIBUTE_AD_DB_SERVER = "ADDBServer";
        const string ATTRIBUTE_AD_DB_USER = "ADDBUserName";
        const string ATTRIBUTE_AD_DB_PWD = "ADDBPassword";
        const string ATTRIBUTE_AD_Database = "ADDatabase";
        const string ATTRIBUTE_AD_SQL_Group = "ADSQLGroup";


        /// <summary>
        /// Summary column name to type map, rebuilt by Init; its keys feed the SummaryColumns
        /// options in the form and the attributes of the Summary endpoint.
        /// </summary>
        private Dictionary<string, Types> SUMMARY_COLUMNS_DICT;

        /// <summary>
        /// Replaced by GetConfigurationTemplate, GetOutputAttributes, Validate and Create, so every
        /// config-reading property reflects whichever of these ran last.
        /// </summary>
        Configuration config;
        RalvaVikAppDesignerIntegrationAPI appDesignerApi;
        /// <summary>
        /// Filled by Create and read by Poll to resolve each alert's recommendation name;
        /// GetOutputAttributes also overwrites it.
        /// </summary>
        List<AppDesigner.Integration.Api.Models.Recommendation> recommendations;
        /// <summary>
        /// Rules whose alerts Poll requests; Create rebuilds it, and GetOutputAttributes leaves it
        /// holding the rules of the last recommendation it walked.
        /// </summary>
        List<AppDesigner.Integration.Api.Models.Rule> rules;

        /// <summary>
        /// False unless the setting parses as a boolean true, so a missing or malformed value falls
        /// back to the direct Url and Key fields.
        /// </summary>
        private bool UseConnectionVariables => bool.TryParse(config["UseConnectionVariables"], out var useVariables) && useVariables;
        /// <summary>
        /// Both branches decrypt: the variable path asks GetVariableValue to decrypt, the direct
        /// path decrypts the stored Key setting.
        /// </summary>
        private string Key => UseConnectionVariables ? GetVariableValue(config["vKey"], true) : decrypt(config[ATTRIBUTE_KEY]);
        private string Url => UseConnectionVariables ? GetVariableValue(config["vUrl"]) : config[ATTRIBUTE_URL];
        /// <summary>
        /// These four flags share one pattern: a missing or unparsable setting leaves TryParse's
        /// out value false, so each option is off by default.
        /// </summary>
        private bool IncludeSummary
        {
            get
            {
                bool includeSummary = false;
                bool.TryParse(config[ATTRIBUTE_INCLUDE_SUMMARY], out includeSummary);
                return includeSummary;
            }
        }
        private bool IncludeWorkInstructions
        {
            get
            {
                bool IncludeWorkInstructions = false;
                bool.TryParse(config[WORK_INSTRUCTION_Key], out IncludeWorkInstructions);
                return IncludeWorkInstructions;
            }
        }
        private bool GroupRulesInSummary
        {
            get
            {
                bool GroupRules = false;
                bool.TryParse(config[ATTRIBUTE_GROUP_RULES_SUMMARY], out GroupRules);
                return GroupRules;
            }
        }
        private bool IncludeRuleIcon
        {
            get
            {
                bool IncludeRuleIcon = false;
                bool.TryParse(config[RULE_ICON_Key], out IncludeRuleIcon);
                return IncludeRuleIcon;
            }
        }
        /// <summary>
        /// Passed straight to GetIntervalIndex, which only recognises Month, Week and Day.
        /// </summary>
        string IntervalType => config[ATTRIBUTE_INTERVAL_TYPE];
        /// <summary>
        /// Tokens are split on commas without trimming, so column names must be stored exactly as
        /// offered, with no spaces after commas.
        /// </summary>
        List<string> SummaryColumns => config[ATTRIBUTE_SUMMARY_COLS].Split(',').ToList();

        /// <summary>
        /// Sent with the decrypted key in the API credentials and stamped on every published error.
        /// </summary>
        public long UniqueId { get; set; }
        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnErrorArgs> OnPublishError;
		public event EventHandler<OnVariableRequestArgs> OnVariableRequest;

		/// <summary>
		/// Resolves a variable by raising OnVariableRequest so the host can fill args.Value, then
		/// optionally passes that value through decrypt.
		/// </summary>
		public string GetVariableValue(string variableName, bool isEncrypted = false)
		{
			var args = new XMIoT.Framework.OnVariableRequestArgs(variableName);
			OnVariableRequest?.Invoke(this, args);
			return isEncrypted ? decrypt(args.Value) : args.Value;
		}
		/// <summary>
		/// Decryption is delegated to the host through OnDecryptRequest; the result is whatever a
		/// handler wrote to DecryptedValue.
		/// </summary>
		private string decrypt(string value)
        {
            var args = new OnDecryptRequestArgs(value);
            OnDecryptRequest?.Invoke(this, args);

            return args.DecryptedValue;
        }
        /// <summary>
        /// Must run after config is set, because it reads GroupRulesInSummary: grouped summaries
        /// carry no rule, so RuleId and RuleName are left out of the map and therefore out of the
        /// column options and Summary attributes. Rebuilding the map each time lets a changed
        /// grouping flag take effect.
        /// </summary>
        private void Init()
        {
            SUMMARY_COLUMNS_DICT = new Dictionary<string, Types>();
            if (!GroupRulesInSummary)
            {
                SUMMARY_COLUMNS_DICT.Add("RuleId", Types.Long);
                SUMMARY_COLUMNS_DICT.Add("RuleName", Types.String);
            }
            SUMMARY_COLUMNS_DICT.Add(ATTRIBUTE_INTERVAL_TYPE, Types.String);
            SUMMARY_COLUMNS_DICT.Add("IntervalIndex", Types.Int);
            SUMMARY_COLUMNS_DICT.Add("TotalCount", Types.Int);
            SUMMARY_COLUMNS_DICT.Add("AvgCountPerEntity", Types.Double);
            SUMMARY_COLUMNS_DICT.Add("EntityWithMaxRec", Types.String);
            SUMMARY_COLUMNS_DICT.Add("EntityWithMaxRec_Count", Types.Int);
            SUMMARY_COLUMNS_DICT.Add("EntityWithMinRec", Types.String);
            SUMMARY_COLUMNS_DICT.Add("EntityWithMinRec_Count", Types.Int);
            SUMMARY_COLUMNS_DICT.Add("ChangeVsPrevInterval", Types.Double);
            SUMMARY_COLUMNS_DICT.Add("ChangeDirection", Types.String);
        }
        /// <summary>
        /// Renders the settings form for the current parameter values: fills the template, toggles
        /// visibility and required flags, and loads option lists from the API and the categories
        /// database. Each list is filtered by what is already chosen, and stale selections are
        /// pruned, so the user walks categories, recommendations, rules and fields in order. API or
        /// database failures surface as help text rather than exceptions.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            Settings settings = Settings.Parse(template); // Read the settings template.

            // The populator copies the saved parameter values into the template controls, so the
            // Value reads below see the user's current choices.
            var populator = new Populator(parameters, true);
            populator.Populate(settings);

            config = new Configuration { Parameters = parameters };

            // Builds the summary column map before the SummaryColumns options are filled near the
            // end of this method.
            Init();

            CheckBox UseVariables = settings.Find("UseConnectionVariables") as CheckBox;
            TextBox url = settings.Find(ATTRIBUTE_URL) as TextBox;
            TextBox key = settings.Find(ATTRIBUTE_KEY) as TextBox;
            VariableBox vurl = settings.Find("vUrl") as VariableBox;
            VariableBox vkey = settings.Find("vKey") as VariableBox;
            CheckBox filterByCategory = settings.Find(ATTRIBUTE_Filter_By_Categories) as CheckBox;
            CheckBox hiddenFilterByCategory = settings.Find(ATTRIBUTE_Hidden_Filter_By_Categories) as CheckBox;
            XMIoT.Framework.Settings.Group adDBGrp = settings.Find(ATTRIBUTE_AD_SQL_Group) as XMIoT.Framework.Settings.Group;
            VariableBox varADDBServer = settings.Find("vADDBServer") as VariableBox;
            VariableBox varADDBUserName = settings.Find("vADDBUserName") as VariableBox;
            VariableBox varADDBPassword = settings.Find("vADDBPassword") as VariableBox;
            VariableBox varADDatabase = settings.Find("vADDatabase") as VariableBox;

            TokenBox recommendationIdAttribute = settings.Find(ATTRIBUTE_RECOMMENDATION_ID) as TokenBox;
            TokenBox recommendationCategories = settings.Find(ATTRIBUTE_RECOMMENDATION_CATEGORY) as TokenBox;

            // Direct URL and key fields and their variable counterparts are mutually exclusive:
            // only the set matching the checkbox is shown and required.
            key.Visible = url.Visible = !UseVariables.Value;
            key.Required = url.Required = !UseVariables.Value;
            vkey.Visible = vurl.Visible = UseVariables.Value;
            vkey.Required = vurl.Required = UseVariables.Value;
            // Raw key value; it is decrypted when the client is built below.
            var urlValue = UseVariables.Value ? GetVariableValue(vurl.Value) : url.Value;
            var keyValue = UseVariables.Value ? GetVariableValue(vkey.Value) : key.Value;
            // Category controls and the database variable boxes are shown and required only while
            // filtering by category is on.
            if (filterByCategory.Value)
            {
                recommendationCategories.Visible = varADDBServer.Visible = varADDBUserName.Visible = varADDBPassword.Visible = varADDatabase.Visible = adDBGrp.Visible = true;
                recommendationCategories.Required = varADDatabase.Required = varADDBPassword.Required = varADDBUserName.Required = varADDBServer.Required = true;
            }
            else
            {
                recommendationCategories.Visible = varADDatabase.Visible = varADDBPassword.Visible = varADDBUserName.Visible = varADDBServer.Visible = adDBGrp.Visible = false;
                recommendationCategories.Required = varADDatabase.Required = varADDBPassword.Required = varADDBUserName.Required = varADDBServer.Required = false;
            }


            // Nothing is fetched until both a URL and a key are available, so a new form shows
            // only the connection fields and the summary controls stay untouched.
            if (!string.IsNullOrWhiteSpace(urlValue) && !string.IsNullOrWhiteSpace(keyValue))
            {
                string sqlServer = GetVariableValue(varADDBServer.Value);
                string sqlUser = GetVariableValue(varADDBUserName.Value);
                // Only the password variable is decrypted; server, user and database names are
                // used as stored.
                string sqlPwd = GetVariableValue(varADDBPassword.Value, true);
                string sqlDb = GetVariableValue(varADDatabase.Value);

                // When all four database variables are set and the hidden flag has never been set,
                // category filtering is switched on once. The hidden flag then stays true, so
                // later renders no longer force it and the user can turn filtering off.
                if (!string.IsNullOrWhiteSpace(sqlServer) && !string.IsNullOrWhiteSpace(sqlUser) && !string.IsNullOrWhiteSpace(sqlPwd) && !string.IsNullOrWhiteSpace(sqlDb) && !hiddenFilterByCategory.Value)
                {
                    filterByCategory.Value = true;
                    hiddenFilterByCategory.Value = true;
                }
                try
                {
                    // Cleared first so an earlier warning disappears once the selection is valid
                    // again.
                    recommendationIdAttribute.HelpText = string.Empty;
                    appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(urlValue), new AppDesigner.Integration.Credentials(UniqueId, decrypt(keyValue)));

                    // Each item carries Id, UniversalId, Name and CategoryId, and the list is used
                    // as the set of selectable recommendations.
                    var recommendations = appDesignerApi.GetRecommendationCategories();
                    if (filterByCategory.Value)
                    {
                        // Starts empty so no recommendation can be picked until categories are
                        // chosen.
                        recommendationIdAttribute.Options = new List<Option>();
                        recommendationCategories.Visible = varADDatabase.Visible = varADDBPassword.Visible = varADDBUserName.Visible = varADDBServer.Visible = adDBGrp.Visible = true;
                        recommendationCategories.Required = varADDatabase.Required = varADDBPassword.Required = varADDBUserName.Required = varADDBServer.Required = true;

                        if (!string.IsNullOrWhiteSpace(sqlServer) && !string.IsNullOrWhiteSpace(sqlUser) && !string.IsNullOrWhiteSpace(sqlPwd) && !string.IsNullOrWhiteSpace(sqlDb))
                        {
                            // Category name to category id string, read from the database; a
                            // duplicate name makes ToDictionary throw, which the catch below shows
                            // as help text.
                            var allcategories = GetAllCategories(sqlServer, sqlUser, sqlPwd, sqlDb);
                            // Only categories that at least one recommendation belongs to are
                            // offered, matched by comparing the category id string with
                            // CategoryId.ToString().
                            recommendationCategories.Options = allcategories.Where(r => recommendations.Any(q => r.Value == q.CategoryId.ToString())).Distinct().Select(t => new Option
                            {
                                DisplayMemeber = t.Key,
                                ValueMemeber = t.Value.ToString(),
                            }).ToList();
                            // Extra option with a fixed value; the lookup below strips that token,
                            // leaving an empty entry instead of a category id.
                            recommendationCategories.Options.Add(new Option { DisplayMemeber = "Default", ValueMemeber = "Default" });

                            if (!string.IsNullOrWhiteSpace(recommendationCategories.Value))
                            {
                                // Recommendations offered are those whose CategoryId is among the
                                // selected category tokens; a selection made only of Default
                                // yields an empty split entry that matches no category id string
                                // that has characters.
                                recommendationIdAttribute.Options = recommendations.Where(r => recommendationCategories.Value.Replace("Default", "").Split(',').Contains(r.CategoryId.ToString())).Select(
                                        r => new Option
                                        {
                                            DisplayMemeber = r.Name,
                                            ValueMemeber = r.UniversalId.ToString()
                                        }).ToList();
                            }
                        }
                    }
                    else
                    {
                        // Without category filtering every recommendation returned by the API is
                        // offered.
                        recommendationIdAttribute.Options = recommendations.Select(
                                    r => new Option
                                    {
                                        DisplayMemeber = r.Name,
                                        ValueMemeber = r.UniversalId.ToString()
                                    }).ToList();
                    }
                    if (!string.IsNullOrWhiteSpace(recommendationIdAttribute.Value))
                    {
                        long id;
                        // Older configurations stored numeric Ids. If the first token parses as a
                        // long, the whole value is treated as Ids and rewritten to UniversalIds
                        // before checking and pruning.
                        if (long.TryParse(recommendationIdAttribute.Value.Split(',').FirstOrDefault(), out id))
                            recommendationIdAttribute.Value = string.Join(",", recommendations.Where(r => recommendationIdAttribute.Value.Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId.ToString()));
                        // Each stored token is checked individually so one stale entry raises the
                        // warning even if others are still valid.
                        var valArr = recommendationIdAttribute.Value.Split(",");
                        foreach (var val in valArr)
                        {

                            if (!recommendationIdAttribute.Options.Select(a => a.ValueMemeber).Contains(val))
                            {

                                recommendationIdAttribute.HelpText = "Previously selected recommendation configuration is invalid.Please re-select the correct recommendation categories and recommendations.";
                            }
                        }

                        // Drops tokens that are no longer among the options, e.g. "a,b,c" with
                        // only a and c offered becomes "a,c"; an all-stale value becomes empty,
                        // which hides the rule controls below.
                        recommendationIdAttribute.Value = string.Join(",", recommendationIdAttribute.Value.Split(',').Where(r => recommendationIdAttribute.Options.Any(o => r == o.ValueMemeber)));
                    }
                    var ruleIdAttribute = settings.Find(ATTRIBUTE_RULE_IDS) as TokenBox;
                    var LastXDays = settings.Find(ATTRIBUTE_LAST_X_DAYS) as TextBox;
                    var filter = settings.Find(ATTRIBUTE_FILTER) as XMIoT.Framework.Settings.Filter;
                    var statusFilter = settings.Find(ATTRIBUTE_STATUS_FILTER) as DropDown;
                    var fieldsAttribute = settings.Find(ATTRIBUTE_FIELDS) as TokenBox;


                    // Rule-dependent controls start hidden and are revealed only when a
                    // recommendation is selected; the generic filter stays hidden in every branch
                    // here.
                    ruleIdAttribute.Visible = false;
                    statusFilter.Visible = false;
                    filter.Visible = false;
                    LastXDays.Visible = false;
                    fieldsAttribute.Visible = false;

                    if (!string.IsNullOrWhiteSpace(recommendationIdAttribute.Value))
                    {
                        ruleIdAttribute.Visible = true;
                        statusFilter.Visible = true;
                        LastXDays.Visible = true;
                        fieldsAttribute.Visible = true;
                        // Rebuilt from scratch on each render so options of deselected
                        // recommendations vanish.
                        ruleIdAttribute.Options = new List<Option>();

                        // Stored values are UniversalIds, but the rule lookup needs each
                        // recommendation's numeric Id.
                        var childRecommendationIds = recommendations.Where(r => (recommendationIdAttribute.Value.Split(',').ToList()).Contains(r.UniversalId.ToString())).Select(i => i.Id).ToList();

                        var rules = new List<AppDesigner.Integration.Api.Models.Rule>();
                        foreach (var childRecommendationId in childRecommendationIds)
                        {
                            // Returns the rules of one recommendation; their display name appends
                            // the version, e.g. a rule Pump at version 3 shows as "Pump - (v3)".
                            var ruleset = appDesignerApi.GetAllRecommendations(childRecommendationId).ToList();
                            var options = ruleset != null ? ruleset.Select(r => new Option
                            {
                                DisplayMemeber = $"{r.Name} - (v{r.RecommendationVersion})",
                                ValueMemeber = $"{r.UniversalId.ToString()}"
                            }).ToList() : null;
                            if (options != null && options.Count() > 0)
                            {
                                ruleIdAttribute.Options.AddRange(options);
                            }
                            // Kept across recommendations so the saved rule tokens below can be
                            // mapped back from either numeric Ids or UniversalIds.
                            rules.AddRange(ruleset);
                        }
                        if (!string.IsNullOrWhiteSpace(ruleIdAttribute.Value))
                        {
                            long id;
                            // Same legacy migration as for recommendations: a numeric first token
                            // means the value holds Ids, which are rewritten to UniversalIds
                            // before pruning.
                            if (long.TryParse(ruleIdAttribute.Value.Split(',').FirstOrDefault(), out id))
                                ruleIdAttribute.Value = string.Join(",", rules.Where(r => ruleIdAttribute.Value.Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId.ToString()));

                            ruleIdAttribute.Value = string.Join(",", ruleIdAttribute.Value.Split(',').Where(r => ruleIdAttribute.Options.Any(o => r == o.ValueMemeber)));
                        }
                        // Cleared so fields of deselected rules disappear; it stays empty while no
                        // rule is selected.
                        fieldsAttribute.Options = new List<Option>();
                        if (!string.IsNullOrWhiteSpace(ruleIdAttribute.Value))
                        {
                            // Field options are the legalized control names of every selected
                            // rule, de-duplicated, so Poll and GetOutputAttributes can match them
                            // by the same legalized form.
                            var ruleIds = rules.Where(r => ruleIdAttribute.Value.Split(',').Contains(r.UniversalId.ToString())).Select(r => r.Id);
                            fieldsAttribute.Options = ruleIds.SelectMany(rId => appDesignerApi.GetControls(rId))
                                .Select(f => legalize(f.Name)).Distinct().Select(f => new Option
                                {
                                    DisplayMemeber = f,
                                    ValueMemeber = f
                                }).Distinct().ToList();
                        }

                        if (!string.IsNullOrWhiteSpace(fieldsAttribute.Value))
                        {
                            // Prunes saved fields that the current rules no longer have, keeping
                            // the order of the remaining tokens.
                            fieldsAttribute.Value = string.Join(",", fieldsAttribute.Value.Split(',').Where(r => fieldsAttribute.Options.Any(o => r == o.ValueMemeber)));
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the API calls or the database lookup is reported on the
                    // recommendation field, and the form is still returned with whatever was
                    // filled so far.
                    recommendationIdAttribute.HelpText = ex.Message;
                }
                var includeSummary = settings.Find(ATTRIBUTE_INCLUDE_SUMMARY) as CheckBox;
                var SummaryOptionsGrp = settings.Find("SummaryOptionsGrp") as XMIoT.Framework.Settings.Group;
                // The summary options group follows the IncludeSummary checkbox.
                SummaryOptionsGrp.Visible = includeSummary.Value;

                var SummaryColumns = settings.Find(ATTRIBUTE_SUMMARY_COLS) as TokenBox;
                // Adds one option per key of the summary map, so grouped mode offers no RuleId or
                // RuleName column.
                SummaryColumns.Options.AddRange(SUMMARY_COLUMNS_DICT.Select(s => new Option { DisplayMemeber = s.Key, ValueMemeber = s.Key }));
            }
            // The updated settings are serialized back for the host to render.
            return settings.ToString();
        }
        /// <summary>
        /// Loads every recommendation category into a name to id map; the id column is read as a
        /// Guid and stored as its string form, which is what the category option values compare
        /// against.
        /// </summary>
        private Dictionary<string, string> GetAllCategories(string server, string username, string password, string database)
        {
            var rows = new Dictionary<string, string>();
            var query = $@" SELECT [Name] , [Id] FROM [dbo].[RecommendationCategory]";
            // SQL authentication is always requested here, so the user name and password variables
            // are both required.
            using (var conn = new SqlConnection(GetConnectionString(server, username, password, true, database)))
            {
                var cmd = new SqlDataAdapter(query, conn);
                var dTable = new DataTable();
                cmd.FillSchema(dTable, SchemaType.Source);
                cmd.Fill(dTable);
                rows = dTable.AsEnumerable().ToDictionary<DataRow, string, string>(row => row.Field<string>(0),
                                        row => row.Field<Guid>(1).ToString());
            }
            return rows;
        }
        /// <summary>
        /// Builds an ADO.NET connection string; with SQL auth the user and password are included,
        /// otherwise integrated security with the user id. A database appends Initial Catalog, e.g.
        /// server S, user U, password P, database D gives "Data Source=S;User
        /// ID=U;Password=P;Initial Catalog=D;".
        /// </summary>
        public static string GetConnectionString(string SQLServer, string SQLUser, string SQLPassword, bool SQLUseSQLAuth, string SQLDatabase)
        {
            string sResult;

            if (SQLUseSQLAuth)
                sResult = string.Format("Data Source={0};User ID={1};Password={2};", SQLServer, SQLUser, SQLPassword);
            else
                sResult = string.Format("Data Source={0};User ID={1};Integrated Security=true;", SQLServer, SQLUser);

            if (!string.IsNullOrWhiteSpace(SQLDatabase))
            {
                sResult = string.Format("{0}Initial Catalog={1};", sResult, SQLDatabase);
            }
            return sResult;
        }
        /// <summary>
        /// Describes the columns each endpoint publishes. Output always gets the fixed alert
        /// columns plus optional icon and instruction columns; control columns are added only when
        /// the configuration validates and the API calls succeed, otherwise an error is published
        /// and the fixed list is still returned. Summary gets the selected summary columns in the
        /// map's order.
        /// </summary>
        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            config = new Configuration { Parameters = parameters };

            var outputAttributes = new List<XMIoT.Framework.Attribute>();

            // An unset field list becomes empty, which the control filter below treats as every
            // control.
            List<string> additionalFields = config[ATTRIBUTE_FIELDS]?.Split(',').ToList() ?? new List<string>();

            if (endpoint == OutputEndpoint)
            {
                // Add to output based on inputs selected
                outputAttributes.Add(new XMIoT.Framework.Attribute("Id", Types.Long));
                outputAttributes.Add(new XMIoT.Framework.Attribute("RuleId", Types.Long));
                outputAttributes.Add(new XMIoT.Framework.Attribute("RuleName", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("RecommendationName", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("EntityId", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("Status", Types.Int));
                outputAttributes.Add(new XMIoT.Framework.Attribute("Title", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("Description", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("CreatedTime", Types.DateTime));
                outputAttributes.Add(new XMIoT.Framework.Attribute("ResolvedTime", Types.DateTime));
                outputAttributes.Add(new XMIoT.Framework.Attribute("ResolvedBy", Types.Long));
                outputAttributes.Add(new XMIoT.Framework.Attribute("Comments", Types.String));
                outputAttributes.Add(new XMIoT.Framework.Attribute("Helpful", Types.Boolean));
                outputAttributes.Add(new XMIoT.Framework.Attribute("FalsePositive", Types.Boolean));
                outputAttributes.Add(new XMIoT.Framework.Attribute("AutoResolve", Types.Boolean));
                outputAttributes.Add(new XMIoT.Framework.Attribute("RulePriority", Types.String));
                if (IncludeRuleIcon)
                    outputAttributes.Add(new XMIoT.Framework.Attribute("RuleIcon", Types.String));
                if (IncludeWorkInstructions)
                    outputAttributes.Add(new XMIoT.Framework.Attribute(WORK_INSTRUCTION, Types.String));

                // Validate also replaces config with a fresh Configuration over the same
                // parameters, so the properties read afterwards still see these values.
                if (Validate(parameters).Count() == 0)
                {
                    if (UseConnectionVariables)
                    {
                        var tenantUrl = GetVariableValue(config["vUrl"]);
                        var key = GetVariableValue(config["vKey"]);
                        appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(tenantUrl), new AppDesigner.Integration.Credentials(UniqueId, decrypt(key)));
                    }
                    else
                        appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(config[ATTRIBUTE_URL]), new AppDesigner.Integration.Credentials(UniqueId, decrypt(config[ATTRIBUTE_KEY])));

                    try
                    {
                        var allOutputCols = new List<XMIoT.Framework.Attribute>();

                        recommendations = appDesignerApi.GetRecommendationCategories().ToList();

                        // Get and add controls for rules
                        // Get selected list of recommendations

                        List<long?> childRecommendationIds = new List<long?>();
                        // A numeric first token means the whole setting holds numeric Ids;
                        // otherwise tokens are UniversalIds. Soft-deleted recommendations are
                        // skipped in both cases.
                        if (long.TryParse(config[ATTRIBUTE_RECOMMENDATION_ID].Split(",", StringSplitOptions.None).FirstOrDefault(), out long recId))
                            childRecommendationIds = recommendations.Where(r => config[ATTRIBUTE_RECOMMENDATION_ID].Split(",", StringSplitOptions.None).Contains(r.Id.ToString()) && r.IsSoftDeleted == false).Select(r => r.Id).ToList();
                        else
                            childRecommendationIds = recommendations.Where(r => (config[ATTRIBUTE_RECOMMENDATION_ID].Split(',').ToList()).Contains(r.UniversalId.ToString()) && r.IsSoftDeleted == false).Select(i => i.Id).ToList();

                        //Get configured rules
                        foreach (var childRecommendationId in childRecommendationIds)
                        {
                            long recommendationId = childRecommendationId.Value;
                            List<long?> ruleIds = new List<long?>();
                            // Overwrites the shared rules field with this recommendation's rules
                            // on each pass.
                            rules = appDesignerApi.GetAllRecommendations(recommendationId).ToList();

                            // Same numeric-or-UniversalId rule as for recommendations, applied to
                            // the rule setting, again skipping soft-deleted rules.
                            if (long.TryParse(config[ATTRIBUTE_RULE_IDS].Split(",", StringSplitOptions.None).FirstOrDefault(), out long rid))
                                ruleIds = rules.Where(r => config[ATTRIBUTE_RULE_IDS].Split(",", StringSplitOptions.None).Contains(r.Id.ToString()) && r.IsSoftDeleted == false).Select(r => r.Id).ToList();
                            else
                                ruleIds = rules.Where(r => config[ATTRIBUTE_RULE_IDS].Split(",", StringSplitOptions.None).Contains(r.UniversalId.ToString()) && r.IsSoftDeleted == false).Select(r => r.Id).ToList();

                            foreach (var ruleId in ruleIds)
                            {
                                var ruleIdVal = ruleId.Value;

                                // Controls are de-duplicated by name and type, kept when no field
                                // list is set or their legalized name is listed, and each yields
                                // two attributes: the value, typed by GetControlFieldTypes, and a
                                // DateTime named with a "_LastChanged" suffix.
                                var controlnames = appDesignerApi.GetControls(ruleIdVal).Select(f => new { Name = f.Name, Type = f.Type }).Distinct()
                                     .Where(f => additionalFields.Count == 0 || additionalFields.Contains(legalize(f.Name))).SelectMany(f => new[] { new XMIoT.Framework.Attribute(legalize(f.Name),
                                                GetControlFieldTypes(f.Type)),new XMIoT.Framework.Attribute(legalize(f.Name) + "_LastChanged",Types.DateTime) });
                                if (controlnames.Count() > 0)
                                {
                                    allOutputCols.AddRange(controlnames);
                                }
                            }
                        }
                        if (allOutputCols.Count() > 0)
                        {
                            // Rules sharing a control can contribute the same attribute more than
                            // once, so the combined list is passed through Distinct before being
                            // appended.
                            outputAttributes.AddRange(allOutputCols.Distinct());
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is published but the fixed columns collected above are still
                        // returned.
                        OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "GetControls", "Failed to Get Rule details.", ex.ToString(), null));
                    }

                }
            }
            else if (endpoint == SummaryEndpoint)
            {
                // The summary map depends on the grouping flag of these parameters, so it is
                // rebuilt before filtering.
                Init();
                var columns = config[ATTRIBUTE_SUMMARY_COLS]?.Split(',').ToList() ?? new List<string>();
                // Iterates the map rather than the selection, so only known columns are emitted
                // and they come out in the map's order, regardless of the order the user picked
                // them.
                foreach (var col in SUMMARY_COLUMNS_DICT.Keys)
                {
                    if (columns.Contains(col))
                        outputAttributes.Add(new XMIoT.Framework.Attribute(col, SUMMARY_COLUMNS_DICT[col]));
                }
            }
            return outputAttributes;
        }

        /// <summary>
        /// Prepares the agent for polling: builds the API client from Url and Key, rebuilds the
        /// summary map, loads recommendations and resolves the configured rules. Rules are resolved
        /// only when both recommendation and rule settings are present; otherwise the list stays
        /// empty and Poll requests alerts for no rules.
        /// </summary>
        public void Create(Configuration configuration)
        {
            config = configuration;
            appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(Url), new AppDesigner.Integration.Credentials(UniqueId, Key));

            Init();

            recommendations = appDesignerApi.GetRecommendationCategories().ToList();

            rules = new List<AppDesigner.Integration.Api.Models.Rule>();

            if (!string.IsNullOrEmpty(config[ATTRIBUTE_RECOMMENDATION_ID]) && !string.IsNullOrEmpty(config[ATTRIBUTE_RULE_IDS]))
            {
                List<long?> childRecommendationIds = new List<long?>();
                // Numeric first token selects matching by Id, otherwise by UniversalId;
                // soft-deleted recommendations are excluded.
                if (long.TryParse(config[ATTRIBUTE_RECOMMENDATION_ID].Split(",", StringSplitOptions.None).FirstOrDefault(), out long recId))
                    childRecommendationIds = recommendations.Where(r => config[ATTRIBUTE_RECOMMENDATION_ID].Split(",", StringSplitOptions.None).Contains(r.Id.ToString()) && r.IsSoftDeleted == false).Select(r => r.Id).ToList();
                else
                    childRecommendationIds = recommendations.Where(r => (config[ATTRIBUTE_RECOMMENDATION_ID].Split(',').ToList()).Contains(r.UniversalId.ToString()) && r.IsSoftDeleted == false).Select(i => i.Id).ToList();

                foreach (var childRecommendationId in childRecommendationIds)
                {
                    List<AppDesigner.Integration.Api.Models.Rule> ruleset = new List<AppDesigner.Integration.Api.Models.Rule>();
                    // Filters each recommendation's rules by the same rule setting, so a rule
                    // token applies to whichever recommendation owns that rule; soft-deleted rules
                    // are dropped.
                    if (long.TryParse(config[ATTRIBUTE_RULE_IDS].Split(",", StringSplitOptions.None).FirstOrDefault(), out long rid))
                        ruleset = appDesignerApi.GetAllRecommendations(childRecommendationId).Where(r => config[ATTRIBUTE_RULE_IDS].Split(',', StringSplitOptions.None).Contains(r.Id.ToString()) && r.IsSoftDeleted == false).ToList();
                    else
                        ruleset = appDesignerApi.GetAllRecommendations(childRecommendationId).Where(r => config[ATTRIBUTE_RULE_IDS].Split(',', StringSplitOptions.None).Contains(r.UniversalId.ToString()) && r.IsSoftDeleted == false).ToList();

                    rules.AddRange(ruleset);
                }
            }
        }
        public void Start()
        {
        }
        /// <summary>
        /// Runs once per host poll: fetches alerts for the resolved rules, flattens each into a
        /// JSON row, and publishes the summary first and the rows second. Any exception outside the
        /// per-alert name lookup aborts the whole batch, so nothing is published to either endpoint
        /// and only an error is raised.
        /// </summary>
        public void Poll()
        {
            try
            {
                var output = new JArray();
                var outputsummary = new JArray();

                // Blank means 0; a non-numeric value makes int.Parse throw, which the outer catch
                // reports.
                var lastXDays = string.IsNullOrWhiteSpace(config[ATTRIBUTE_LAST_X_DAYS]) ? 0 : int.Parse(config[ATTRIBUTE_LAST_X_DAYS]);
                // Status filter mapping: blank or negative gives null, so no status filter is
                // sent; otherwise Convert.ToBoolean turns 0 into false and any other number into
                // true, e.g. "-1" gives null, "0" false, "2" true.
                var statusFilter = !string.IsNullOrWhiteSpace(config[ATTRIBUTE_STATUS_FILTER]) ? (int?)int.Parse(config[ATTRIBUTE_STATUS_FILTER]) : null;
                var alerts = appDesignerApi.GetRecommendationAlerts(rules.Select(r => r.Id).ToList(), (statusFilter == null || statusFilter < 0) ? (bool?)null : Convert.ToBoolean(statusFilter), lastXDays: lastXDays, filter: config[ATTRIBUTE_FILTER]);

                // A missing field list means every control of the selected rules, as in
                // GetOutputAttributes.
                var fieldNames = config[ATTRIBUTE_FIELDS]?.Split(',') ?? rules.SelectMany(r => appDesignerApi.GetControls(r.Id)).Select(f => legalize(f.Name)).Distinct().ToArray();
                foreach (var alert in alerts)
                {
                    var alertObj = new JObject();
                    alertObj.Add("Id", alert.Id);
                    alertObj.Add("RuleId", alert.RuleId);
                    alertObj.Add("RuleName", alert.Rule.Name);
                    try
                    {
                        // If no loaded recommendation has this id, FirstOrDefault returns null and
                        // .Name throws; the catch publishes an error and the row simply lacks
                        // RecommendationName.
                        alertObj.Add("RecommendationName", recommendations.Where(r => r.Id == alert.Rule.RecommendationId).FirstOrDefault().Name);

                    }
                    catch (Exception ex)
                    {
                        OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "GetRecommendationAlerts", "Failed to Get Recommendation Name.", ex.ToString(), null));
                    }
                    alertObj.Add("EntityId", alert.EntityId);
                    alertObj.Add("Status", alert.Status);
                    // Title, Description and Comments are published with markup stripped by
                    // RemoveHtmlTags.
                    alertObj.Add("Title", RemoveHtmlTags(alert.Title));
                    alertObj.Add("Description", RemoveHtmlTags(alert.Description));
                    alertObj.Add("CreatedTime", alert.CreatedTime);
                    alertObj.Add("ResolvedTime", alert.ResolvedTime);
                    alertObj.Add("ResolvedBy", alert.ResolvedBy);
                    alertObj.Add("Comments", RemoveHtmlTags(alert.Comments));
                    alertObj.Add("Helpful", alert.Helpful);
                    alertObj.Add("FalsePositive", alert.FalsePositive);
                    alertObj.Add("AutoResolve", alert.Rule.AutoResolve);
                    alertObj.Add("RulePriority", alert.Rule.Priority);
                    if (IncludeRuleIcon)
                        alertObj.Add("RuleIcon", alert.Rule?.Icon);
                    if (IncludeWorkInstructions)
                        alertObj.Add(WORK_INSTRUCTION, alert.Rule.Instructions);
                    // Every expected field gets a value and a "_LastChanged" entry, null when the
                    // alert has no matching control, so all rows share the same columns.
                    foreach (var fieldName in fieldNames)
                    {
                        // Matches on the legalized control name, the same form used for field
                        // options and attributes; the first match wins if several controls share
                        // it.
                        var controlValue = alert.ControlValue?.FirstOrDefault(fv => legalize(fv.Control.Name) == fieldName);
                        if (controlValue != null)
                        {
                            // An empty value stays an empty string only for string-typed controls;
                            // for typed ones it becomes null, e.g. an empty Numberbox value is
                            // published as null rather than "".
                            alertObj.Add(fieldName, string.IsNullOrEmpty(controlValue.Value) ? (GetControlFieldTypes(controlValue.Control.Type) == Types.String ? controlValue.Value : null) : controlValue.Value);
                            alertObj.Add(fieldName + "_LastChanged", controlValue.LastModified);
                        }
                        else
                        {
                            alertObj.Add(fieldName, null);
                            alertObj.Add(fieldName + "_LastChanged", null);
                        }
                    }
                    output.Add(alertObj);
                }

                // Summary rows go out before the detail rows within the same poll.
                if (IncludeSummary)
                {
                    if (GroupRulesInSummary)
                        OnPublish?.Invoke(this, new OnPublishArgs(GetSummaryGrouped(alerts.ToList()), SummaryEndpoint));
                    else
                        OnPublish?.Invoke(this, new OnPublishArgs(GetSummary(alerts.ToList()), SummaryEndpoint));
                }

                // Detail rows are published as one array for the whole poll.
                OnPublish?.Invoke(this, new OnPublishArgs(output, OutputEndpoint));
            }
            catch (Exception ex)
            {
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "GetRecommendationAlerts", "Failed to Get Recommendation Alerts.", ex.ToString(), null));
            }
        }
        public void Destroy() { }

        /// <summary>
        /// Returns numbered messages for missing settings, counting only the ones found, e.g.
        /// missing URL and rules give "Error 1: ..." and "Error 2: ...". It also replaces config,
        /// so reading Key here raises the host's decrypt or variable events.
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            var Results = new List<string>();
            int i = 1;
            config = new Configuration { Parameters = parameters };
            if (string.IsNullOrWhiteSpace(Url))
                Results.Add(string.Format("Error {0}: App Designer URL is not specified.", i++));
            if (string.IsNullOrWhiteSpace(Key))
                Results.Add(string.Format("Error {0}: App Designer Key is not specified.", i++));
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RECOMMENDATION_ID]))
                Results.Add(string.Format("Error {0}: Recommendation is not selected.", i++));
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RULE_IDS]))
                Results.Add(string.Format("Error {0}: Rules are not specified.", i++));
            if (IncludeSummary && string.IsNullOrWhiteSpace(config[ATTRIBUTE_SUMMARY_COLS]))
                Results.Add(string.Format("Error {0}: Summary columns are not specified.", i++));

            return Results.ToArray();
        }
        /// <summary>
        /// Turns spaces and hyphens into underscores, e.g. "Tank Level-1" becomes "Tank_Level_1";
        /// the form, the attribute list and Poll all compare names in this form.
        /// </summary>
        private static string legalize(string name)
        {
            return name.Replace(" ", "_").Replace("-", "_");
        }
        /// <summary>
        /// Interval offset of a date from the current local time: 0 is the current interval,
        /// earlier dates give negatives. Month uses year and month only, e.g. a November date seen
        /// in the following February gives -12 + 11 - 2 = -3. Unknown interval types put every
        /// alert in interval 0.
        /// </summary>
        public static int GetIntervalIndex(string intervalType, DateTime date)
        {
            var today = DateTime.Now;
            switch (intervalType)
            {
                case "Month":
                    return (date.Year - today.Year) * 12 + date.Month - today.Month;
                case "Week":
                    return GetWeeks(date, today);
                case "Day":
                    return (int)(date.Date - today.Date).TotalDays;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Rolls a date back to its Monday at midnight; Sunday gives (7 + (0 - 1)) % 7 = 6 days
        /// back, Monday gives 0.
        /// </summary>
        public static DateTime GetStartOfWeek(DateTime date)
        {
            int diff = (7 + (date.DayOfWeek - DayOfWeek.Monday)) % 7;
            return date.Date.AddDays(-1 * diff);
        }
        /// <summary>
        /// Both dates are moved to their Mondays first, so the day difference is a multiple of 7
        /// and the division is exact; a start two weeks before end gives -14 / 7 = -2.
        /// </summary>
        public static int GetWeeks(DateTime start, DateTime end)
        {
            start = GetStartOfWeek(start);
            end = GetStartOfWeek(end);

            var ts = start - end;
            int weeks = ((int)ts.TotalDays) / 7;
            return weeks;
        }
        /// <summary>
        /// Builds per-rule, per-interval statistics: alerts are counted per entity, then each rule
        /// and interval gets the total, the average per entity, and the entities with the most and
        /// fewest alerts. Rows are joined on rule and interval, ordered, and compared with the
        /// previous interval of the same rule to derive a percentage change. Only columns listed in
        /// SummaryColumns are written.
        /// </summary>
        public JArray GetSummary(List<RecommendationAlert> alerts)
        {
            var output = new JArray();
            // Alerts without CreatedTime make .Value throw here, which Poll's catch reports.
            var intervalIndexes = alerts.Select(a => new { RuleId = a.RuleId, RuleName = a.Rule.Name, IntervalType = IntervalType, IntervalIndex = GetIntervalIndex(IntervalType, a.CreatedTime.Value) }).Distinct().ToList();
            var intervalSummary = alerts.Select(a => new { EntityId = a.EntityId, RuleId = a.RuleId, RuleName = a.Rule.Name, IntervalIndex = GetIntervalIndex(IntervalType, a.CreatedTime.Value) })
                .GroupBy(g => new { EntityId = g.EntityId, RuleId = g.RuleId, RuleName = g.RuleName, IntervalIndex = g.IntervalIndex })
                .Select(cl => new
                {
                    EntityId = cl.Key.EntityId,
                    RuleId = cl.Key.RuleId,
                    RuleName = cl.Key.RuleName,
                    IntervalIndex = cl.Key.IntervalIndex,
                    Count = cl.Count(),
                }).ToList();
            // Every entity tied for the maximum count is kept, and likewise for the minimum below,
            // so ties produce several rows for the same interval.
            var entityWithMax = intervalSummary.GroupBy(x => new { x.RuleId, x.RuleName, x.IntervalIndex })
                                                .SelectMany(a => a.Where(b => b.Count == a.Max(c => c.Count)));
            var entityWithMin = intervalSummary.GroupBy(x => new { x.RuleId, x.RuleName, x.IntervalIndex })
                                                .SelectMany(a => a.Where(b => b.Count == a.Min(c => c.Count)));
            var avgPerEntity = intervalSummary.GroupBy(x => new { x.RuleId, x.RuleName, x.IntervalIndex })
                                                .Select(cl => new
                                                {
                                                    RuleId = cl.Key.RuleId,
                                                    RuleName = cl.Key.RuleName,
                                                    IntervalIndex = cl.Key.IntervalIndex,
                                                    AvgPerEntity = cl.Average(a => a.Count),
                                                    TotalCount = cl.Sum(a => a.Count)
                                                }).ToList();
            // Joining the interval keys with the max, min and average sets multiplies tied rows:
            // two max ties and one min give two rows for that interval. Distinct removes only rows
            // identical in every value.
            var summary = intervalIndexes.Join(entityWithMax, rd => new { rd.RuleId, rd.IntervalIndex }, m => new { m.RuleId, m.IntervalIndex }, (rd, m) => new { rd, m })
                .Join(entityWithMin, a => new { a.rd.RuleId, a.rd.IntervalIndex }, m2 => new { m2.RuleId, m2.IntervalIndex }, (a, m2) => new { a, m2 })
                .Join(avgPerEntity, a => new { a.a.rd.RuleId, a.a.rd.IntervalIndex }, a => new { a.RuleId, a.IntervalIndex }, (b, a) => new { b, a })
                .OrderBy(a => a.b.a.rd.RuleId).ThenBy(a => a.b.a.rd.IntervalIndex)
                .Select(a => new { a.b.a.rd.RuleId, a.b.a.rd.RuleName, a.b.a.rd.IntervalType, a.b.a.rd.IntervalIndex, TotalCount = a.a.TotalCount, AvgCountPerEntity = a.a.AvgPerEntity, EntityWithMaxRec = a.b.a.m.EntityId, EntityWithMaxRec_Count = a.b.a.m.Count, EntityWithMinRec = a.b.m2.EntityId, EntityWithMinRec_Count = a.b.m2.Count }).Distinct();
            // Loop state holding the previous row's average, rule, interval and change; starting
            // with rule 0 and average 0 makes the first row's change 0.
            var AvgCountPerEntity = 0.0;
            var RuleId = 0L;
            var previousIntervalIndex = 1;
            var previousIntervalChange = 0.0;
            foreach (var summaryItem in summary)
            {
                var change = 0.0;
                var direction = "";
                // A new rule restarts the comparison, so the first interval of each rule reports a
                // change of 0.
                if (RuleId != summaryItem.RuleId) { AvgCountPerEntity = 0; }
                // Change is the percentage change in average per entity, rounded to two places,
                // e.g. a previous average of 2.0 and a current one of 3.0 gives (3 - 2) * 100 / 2
                // = 50. A previous average of 0 gives 0.
                if ((RuleId == summaryItem.RuleId) && (previousIntervalIndex != summaryItem.IntervalIndex))
                    change = Math.Round(AvgCountPerEntity > 0 ? (summaryItem.AvgCountPerEntity - AvgCountPerEntity) * 100 / AvgCountPerEntity : 0, 2);
                else if ((RuleId == summaryItem.RuleId) && (previousIntervalIndex == summaryItem.IntervalIndex))
                    change = previousIntervalChange;
                direction = change > 0 ? "Up" : change < 0 ? "Down" : "";

                var obj = new JObject();
                if (SummaryColumns.Contains("RuleId")) obj.Add("RuleId", summaryItem.RuleId);
                if (SummaryColumns.Contains("RuleName")) obj.Add("RuleName", summaryItem.RuleName);
                if (SummaryColumns.Contains(ATTRIBUTE_INTERVAL_TYPE)) obj.Add(ATTRIBUTE_INTERVAL_TYPE, summaryItem.IntervalType);
                if (SummaryColumns.Contains("IntervalIndex")) obj.Add("IntervalIndex", summaryItem.IntervalIndex);
                if (SummaryColumns.Contains("TotalCount")) obj.Add("TotalCount", summaryItem.TotalCount);
                if (SummaryColumns.Contains("AvgCountPerEntity")) obj.Add("AvgCountPerEntity", Math.Round(summaryItem.AvgCountPerEntity, 2));
                if (SummaryColumns.Contains("EntityWithMaxRec")) obj.Add("EntityWithMaxRec", summaryItem.EntityWithMaxRec);
                if (SummaryColumns.Contains("EntityWithMaxRec_Count")) obj.Add("EntityWithMaxRec_Count", summaryItem.EntityWithMaxRec_Count);
                if (SummaryColumns.Contains("EntityWithMinRec")) obj.Add("EntityWithMinRec", summaryItem.EntityWithMinRec);
                if (SummaryColumns.Contains("EntityWithMinRec_Count")) obj.Add("EntityWithMinRec_Count", summaryItem.EntityWithMinRec_Count);
                // The magnitude and the sign are split into ChangeVsPrevInterval and
                // ChangeDirection, e.g. -25 becomes 25 with "Down".
                if (SummaryColumns.Contains("ChangeVsPrevInterval")) obj.Add("ChangeVsPrevInterval", Math.Abs(change));
                if (SummaryColumns.Contains("ChangeDirection")) obj.Add("ChangeDirection", direction);

                previousIntervalChange = change;
                AvgCountPerEntity = summaryItem.AvgCountPerEntity;
                previousIntervalIndex = summaryItem.IntervalIndex;
                // Rows are visited ordered by rule then interval ascending, so the previous row is
                // the older interval of the same rule.
                RuleId = summaryItem.RuleId.Value;
                output.Add(obj);
            }
            // Final order is by rule, newest interval first, so interval 0 precedes -1.
            var outputOrdered = new JArray(output.OrderBy(o => o["RuleId"]).ThenByDescending(o => o["IntervalIndex"]));
            return outputOrdered;
        }
        /// <summary>
        /// Same statistics as GetSummary but over all rules together, keyed only by interval.
        /// Entities are counted across rules, so an entity with alerts from two rules in one
        /// interval counts them together. Unselected columns are removed after each row is built.
        /// </summary>
        public JArray GetSummaryGrouped(List<RecommendationAlert> alerts)
        {
            var output = new JArray();
            var intervalIndexes = alerts.Select(a => new { IntervalType = IntervalType, IntervalIndex = GetIntervalIndex(IntervalType, a.CreatedTime.Value) }).Distinct().ToList();
            var intervalSummary = alerts.Select(a => new { EntityId = a.EntityId, IntervalIndex = GetIntervalIndex(IntervalType, a.CreatedTime.Value) })
                .GroupBy(g => new { EntityId = g.EntityId, IntervalIndex = g.IntervalIndex })
                .Select(cl => new
                {
                    EntityId = cl.Key.EntityId,
                    IntervalIndex = cl.Key.IntervalIndex,
                    Count = cl.Count(),
                }).ToList();
            var entityWithMax = intervalSummary.GroupBy(x => new { x.IntervalIndex })
                                                .SelectMany(a => a.Where(b => b.Count == a.Max(c => c.Count)));
            var entityWithMin = intervalSummary.GroupBy(x => new { x.IntervalIndex })
                                                .SelectMany(a => a.Where(b => b.Count == a.Min(c => c.Count)));
            var avgPerEntity = intervalSummary.GroupBy(x => new { x.IntervalIndex })
                                                .Select(cl => new
                                                {
                                                    IntervalIndex = cl.Key.IntervalIndex,
                                                    AvgPerEntity = cl.Average(a => a.Count),
                                                    TotalCount = cl.Sum(a => a.Count)
                                                }).ToList();
            // Ties on the max or min entity multiply rows here as in GetSummary, and Distinct only
            // removes fully identical ones.
            var summary = intervalIndexes.Join(entityWithMax, rd => rd.IntervalIndex, m => m.IntervalIndex, (rd, m) => new { rd, m })
                .Join(entityWithMin, a => a.rd.IntervalIndex, m2 => m2.IntervalIndex, (a, m2) => new { a, m2 })
                .Join(avgPerEntity, a => a.a.rd.IntervalIndex, a => a.IntervalIndex, (b, a) => new { b, a })
                .OrderBy(a => a.b.a.rd.IntervalIndex)
                .Select(a => new { a.b.a.rd.IntervalType, a.b.a.rd.IntervalIndex, TotalCount = a.a.TotalCount, AvgCountPerEntity = a.a.AvgPerEntity, EntityWithMaxRec = a.b.a.m.EntityId, EntityWithMaxRec_Count = a.b.a.m.Count, EntityWithMinRec = a.b.m2.EntityId, EntityWithMinRec_Count = a.b.m2.Count }).Distinct();
            var AvgCountPerEntity = 0.0;
            // The first row always reports 0: either its interval differs and the previous average
            // of 0 gives 0, or it equals the starting index and reuses the starting change of 0.
            var previousIntervalIndex = 1;
            var previousIntervalChange = 0.0;
            foreach (var summaryItem in summary)
            {
                var change = 0.0;
                var direction = "";
                var obj = new JObject();
                obj.Add(ATTRIBUTE_INTERVAL_TYPE, summaryItem.IntervalType);
                obj.Add("IntervalIndex", summaryItem.IntervalIndex);
                obj.Add("TotalCount", summaryItem.TotalCount);
                obj.Add("AvgCountPerEntity", Math.Round(summaryItem.AvgCountPerEntity, 2));
                obj.Add("EntityWithMaxRec", summaryItem.EntityWithMaxRec);
                obj.Add("EntityWithMaxRec_Count", summaryItem.EntityWithMaxRec_Count);
                obj.Add("EntityWithMinRec", summaryItem.EntityWithMinRec);
                obj.Add("EntityWithMinRec_Count", summaryItem.EntityWithMinRec_Count);
                // Without a rule boundary every interval is compared with the one before it in
                // ascending order, e.g. averages 4.0 then 3.0 give -25, published as 25 "Down".
                if (previousIntervalIndex != summaryItem.IntervalIndex)
                    change = Math.Round(AvgCountPerEntity > 0 ? (summaryItem.AvgCountPerEntity - AvgCountPerEntity) * 100 / AvgCountPerEntity : 0, 2);
                else
                    change = previousIntervalChange;

                direction = change > 0 ? "Up" : change < 0 ? "Down" : "";

                obj.Add("ChangeVsPrevInterval", Math.Abs(change));
                obj.Add("ChangeDirection", direction);

                // ToList copies the properties first so removing them does not disturb the
                // enumeration.
                foreach (var property in obj.Properties().Where(p => !SummaryColumns.Contains(p.Name)).ToList())
                    property.Remove();

                previousIntervalChange = change;
                AvgCountPerEntity = summaryItem.AvgCountPerEntity;
                previousIntervalIndex = summaryItem.IntervalIndex;
                output.Add(obj);
            }
            // Newest interval first, matching the per-rule summary's interval order.
            var outputOrdered = new JArray(output.OrderByDescending(o => o["IntervalIndex"]));
            return outputOrdered;
        }
        public string RemoveHtmlTags(string html)
        {
            // Strips anything between angle brackets. Entities such as &amp; are left undecoded.
            // Null input stays null.
            if (html != null)
                return Regex.Replace(html, @"<[^>]*>", String.Empty);
            return null;
        }
        /// <summary>
        /// Maps a control type name to the attribute type used for its value column; the comparison
        /// is exact and case-sensitive, and any other type, or null, falls back to String.
        /// </summary>
        public Types GetControlFieldTypes(string controlType)
        {
            switch (controlType)
            {
                case "Numberbox":
                    return Types.Double;
                case "Datebox":
                    return Types.DateTime;
                case "Checkbox":
                    return Types.Boolean;
                default:
                    return Types.String;
            }
        }
    }
}
