  /*
   * Checks a stream of events against recommendation rules loaded from an App Designer integration
   * API, and raises or resolves alerts there. Create reads the configuration, builds the API
   * client and a SignalR hub connection, and loads the rules; Start connects, registers the agent
   * and starts a five-minute reload poll. Rules, per-recommendation variable parsers and a typed
   * master context are rebuilt together under a semaphore when the hub announces a publish, on
   * reconnect, on each poll, and when an alert call reports a missing rule. Receive gives each
   * event its own copy of the context, evaluates variables into the event, filters the event for
   * each rule and publishes enriched copies on the Output endpoint. Destroy cancels the shared
   * stop token before it stops the connection, so the closed handler does not start it again.
   */
  using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using XMIoT.Framework;
using Newtonsoft.Json.Linq;
using XMIoT.Framework.Settings;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.AspNetCore.Http.Connections.Client;
using AppDesigner.Integration.Api.Models;
using AppDesigner.Integration.Api;
using AppDesigner.Integration;
using Microsoft.Rest;
using RalvaVik.ExpressionParser;
using System.Text.RegularExpressions;
using XMIoT.Framework.Helpers;
using RalvaVik.Filter;
using RalvaVik.Filter.Parser;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Recommendation
{
    /// <summary>
    /// Host services such as decryption, variable lookup, parent attributes, publishing and errors
    /// are reached by raising one of these events and reading back the args the host fills in.
    /// </summary>
    public class Trigger : IAgent, IReceivingAgent, IPublishesError, IUsesVariable
    {
        /// <summary>
        /// Endpoint names: parent attributes are requested for Input, and enriched events are
        /// published on Output.
        /// </summary>
        private const string InputEndpoint = "Input";
        private const string OutputEndpoint = "Output";
        /// <summary>
        /// Keys used to read settings from config.
        /// </summary>
        private const string ATTRIBUTE_KEY = "Key";
        private const string ATTRIBUTE_URL = "Url";
        private const string ATTRIBUTE_ENTITY_ID = "EntityIdAttribute";
        private const string ATTRIBUTE_FIRST_OCCURENCE = "FirstOccurenceOnly";
        /// <summary>
        /// Names of the six attributes added to each published event; GetAllOutputAttributes
        /// removes parent attributes with these names and adds them again with fixed types.
        /// </summary>
        private const string OUTPUT_ATTRIBUTE_NOTIFICATION_ID = "NotificationID";
        private const string OUTPUT_ATTRIBUTE_RULE_NAME = "RuleName";
        private const string OUTPUT_ATTRIBUTE_NOTIFICATION_CREATEEDTIME = "NotificationTimestamp";
        private const string OUTPUT_ATTRIBUTE_NOTIFICATION_ISNEW = "NotificationIsNew";
        private const string OUTPUT_ATTRIBUTE_RULE_TITLE = "RuleTitle";
        private const string OUTPUT_ATTRIBUTE_RULE_DESCRIPTION = "RuleDescription";

        /// <summary>
        /// Setting that holds a comma-separated list of output attribute names; an empty value
        /// means all of them.
        /// </summary>
        private const string OUTPUT_COLUMNS = "ColumnsToReturn";

        private const int RETRIEVAL_ATTEMPTS = 3;

        /// <summary>
        /// A count-one semaphore, so only one UpdateRules rebuild runs at a time, whether it is
        /// called from the hub, the poll, a reconnect or Receive.
        /// </summary>
        private SemaphoreSlim lockObject;
        private HubConnection connection;
        private Configuration config;
        private CancellationTokenSource stopSource;
        private RalvaVikAppDesignerIntegrationAPI appDesignerApi;
        /// <summary>
        /// UpdateRules replaces this as a whole array; it is volatile so Receive reads the latest
        /// reference without taking the lock.
        /// </summary>
        private volatile Rule[] rules;
        private List<IDisposable> subscriptions;
        private Attribute[] thisOutputs;
        /// <summary>
        /// Maps each recommendation id to a parser for each of its variables; the parsers are built
        /// against contextMaster.
        /// </summary>
        private Dictionary<long, Variables> variables;
        /// <summary>
        /// Template context that declares every variable and output field with a null value and its
        /// type; Receive copies it once per event.
        /// </summary>
        private Context contextMaster;
        /// <summary>
        /// Holds one context per event of the current Receive batch, in the same order as the
        /// events, so RunRule can pair them by index.
        /// </summary>
        private List<Context> contextEvents;
        private Task updateRulesPoll;
        /// <summary>
        /// Holds an error raised by the first rule load in Create until Start publishes it again.
        /// </summary>
        private OnErrorArgs createUpdateRulesError;

        private bool UseConnectionVariables
        {
            get
            {
                // Only text that bool.TryParse reads as true turns this on; a missing or other
                // value gives false.
                return Boolean.TryParse(config["UseConnectionVariables"], out var useConnVars) && useConnVars;
            }
        }
        private string Key
        {
            get
            {
                // With connection variables, the key comes from the named variable and is
                // decrypted through GetVariableValue; otherwise the configured key is decrypted
                // directly.
                return UseConnectionVariables ? GetVariableValue(config["vKey"], true) : decrypt(config[ATTRIBUTE_KEY]);
            }
        }
        private string Url
        {
            get
            {
                // The URL is used as stored in both modes, with no decryption.
                return UseConnectionVariables ? GetVariableValue(config["vUrl"], false) : config[ATTRIBUTE_URL];
            }
        }
        public long UniqueId { get; set; }
        /// <summary>
        /// Appends the hub path with exactly one slash between: a Url of "base/" and a Url of
        /// "base" both give "base/hubs/integration".
        /// </summary>
        public string ServerHubEndpoint { get => Url.EndsWith("/") ? Url + "hubs/integration" : Url + "/hubs/integration"; }

        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnErrorArgs> OnPublishError;

        public event EventHandler<OnVariableRequestArgs> OnVariableRequest;
        /// <summary>
        /// Asks the host for the variable through OnVariableRequest and, when isEncrypted is set,
        /// passes the value through decrypt.
        /// </summary>
        public string GetVariableValue(string variableName, bool isEncrypted = false)
        {
            OnVariableRequestArgs args = new OnVariableRequestArgs(variableName);
            OnVariableRequest?.Invoke(this, args);
            return isEncrypted ? decrypt(args.Value) : args.Value;
        }
        /// <summary>
        /// Decryption is done by the host, which fills DecryptedValue in the OnDecryptRequest
        /// handler.
        /// </summary>
        private string decrypt(string value)
        {
            OnDecryptRequestArgs args = new OnDecryptRequestArgs(value);
            OnDecryptRequest?.Invoke(this, args);
            return args.DecryptedValue;
        }
        /// <summary>
        /// Fills the settings template with the given parameters and then adjusts it. The URL and
        /// key boxes and the variable boxes are shown and required in opposite states, depending on
        /// the check box. The entity and column choices are filled again from the current parent
        /// attributes.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = XMIoT.Framework.Settings.Settings.Parse(template);
            new Populator(parameters, true).Populate(settings);

            var useConnVars = (CheckBox)settings.Find("UseConnectionVariables");
            var url = (TextBox)settings.Find(ATTRIBUTE_URL);
            var key = (TextBox)settings.Find(ATTRIBUTE_KEY);
            var urlVar = (VariableBox)settings.Find("vUrl");
            var keyVar = (VariableBox)settings.Find("vKey");

            // Exactly one pair is visible and required at a time: unchecked shows the URL and key
            // boxes, checked shows the two variable boxes.
            url.Required = url.Visible = key.Visible = key.Required = !useConnVars.Value;
            urlVar.Required = keyVar.Visible = keyVar.Required = urlVar.Visible = useConnVars.Value;

            string urlValue;
            string keyValue;
            if (useConnVars.Value)
            {
                urlValue = GetVariableValue(urlVar.Value, false);
                keyValue = GetVariableValue(keyVar.Value, true);
            }
            else
            {
                urlValue = url.Value;
                keyValue = key.Value;
            }

            // An entity id that no longer appears among the parent attributes is cleared, so a new
            // one has to be picked.
            var EntityIdAttribute = (DropDown)settings.Find(ATTRIBUTE_ENTITY_ID);
            EntityIdAttribute.Options = GetParentOutputs().Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();
            if (!EntityIdAttribute.Options.Any(c => c.ValueMemeber == EntityIdAttribute.Value))
                EntityIdAttribute.Value = "";

            var columns = (TokenBox)settings.Find(OUTPUT_COLUMNS);

            var thisOutputAttributes = GetAllOutputAttributes();
            columns.Options = thisOutputAttributes.Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();
            // Tokens that are not among the options are dropped and the rest keep their order; for
            // example, "A,X" with options A and B becomes "A".
            if (!string.IsNullOrEmpty(columns.Value) && columns.Value.Split(',').Any(v => !columns.Options.Any(c => c.ValueMemeber == v)))
                columns.Value = string.Join(",", columns.Value.Split(',').Where(c => thisOutputAttributes.Any(i => i.Name == c)));

            return settings.ToString();
        }
        public IEnumerable<Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Sets config from the parameters. Returns all output attributes when ColumnsToReturn is
        /// empty, or else only those whose names appear in its comma-separated list.
        /// </summary>
        public IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            config = new Configuration { Parameters = parameters };
            string Columns = config[OUTPUT_COLUMNS];
            return GetAllOutputAttributes().Where(o => string.IsNullOrEmpty(Columns) || Columns.Split(',').Contains(o.Name));
        }
        /// <summary>
        /// Order matters here: config must be set before Url and Key are read, and thisOutputs must
        /// exist before UpdateRules builds the context from them. The connection is only built
        /// here; Start opens it.
        /// </summary>
        public void Create(Configuration configuration)
        {
            config = configuration;
            this.lockObject = new SemaphoreSlim(1);
            this.subscriptions = new List<IDisposable>();
            this.stopSource = new CancellationTokenSource();
            this.appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(this.Url), new Credentials(this.UniqueId, this.Key));
            this.thisOutputs = GetAllOutputAttributes().ToArray();

            // The handler is attached only around this first load, so a failure is stored in
            // createUpdateRulesError and Start publishes it again.
            this.OnPublishError += this.createUpdateStoreError;
            UpdateRules(-1, -1, -1);
            this.OnPublishError -= this.createUpdateStoreError;

            // Automatic reconnect uses a retry policy bound to the stop token; if the connection
            // still closes, Connection_Closed starts it again.
            this.connection = new HubConnectionBuilder()
                .WithUrl(this.ServerHubEndpoint, options =>
                {
                    // The bearer token is asked from the API credentials on each connect attempt.
                    options.AccessTokenProvider = () =>
                    {
                        return Task.FromResult(((Credentials)this.appDesignerApi.Credentials).BearerToken());
                    };
                })
                .WithAutomaticReconnect(new UnendingRetryPolicy(this.stopSource.Token))
                .Build();

            // Each publish notice from the hub triggers a full reload; UpdateRules reloads every
            // rule for this agent, whatever values arrive.
            this.subscriptions.Add(this.connection.On<long, long, int>("onRecommendationPublished", this.UpdateRules));
            // An error notice from the server leads to AppDesignerError, which stops the
            // connection after a delay.
            this.subscriptions.Add(this.connection.On("relayUniversalIdError", this.AppDesignerError));
            this.connection.Reconnected += this.Connection_Reconnected;
            this.connection.Closed += this.Connection_Closed;
        }
        /// <summary>
        /// Closed fires after a manual stop and after automatic reconnect gives up; the connection
        /// is started again only when Destroy has not cancelled the stop token.
        /// </summary>
        private async Task Connection_Closed(Exception ex)
        {
            // Retry if stop was not intended
            if (!this.stopSource.IsCancellationRequested)
                await StartConnection();
        }
        /// <summary>
        /// After an automatic reconnect, the agent registers again and reloads the full rule set.
        /// </summary>
        private async Task Connection_Reconnected(string arg)
        {
            await ConnectionEstablished();
            UpdateRules(-1, -1, -1);
        }
        /// <summary>
        /// Loops until the connection is up or the stop token is cancelled. Start failures are
        /// swallowed, and while not connected it waits the policy's delay for the growing attempt
        /// count (1, 2, 3 and so on). Once connected it registers and returns, so Start blocks
        /// until then.
        /// </summary>
        private async Task StartConnection()
        {
            // wait for SignalR server (App Designer) to be ready
            {
                long retries = 0;
                while (!this.stopSource.IsCancellationRequested)
                {
                    try
                    {
                        await connection.StartAsync(this.stopSource.Token);
                    }
                    catch (Exception ex)
                    {
                    }
                    if (connection.State != HubConnectionState.Connected)
                    {
                        try
                        {
                            // A cancelled delay throws here and is ignored; the loop condition
                            // then ends the wait.
                            await Task.Delay(UnendingRetryPolicy.GetRetryDelay(++retries), this.stopSource.Token);
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                    else
                    {
                        await ConnectionEstablished();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Registers this agent's UniqueId with the hub; a failed send is reported as an error
        /// event instead of being thrown.
        /// </summary>
        private async Task ConnectionEstablished()
        {
            try
            {
                await connection.SendAsync("RegisterRecommendationAgent", this.UniqueId, this.stopSource.Token);
            }
            catch (Exception ex)
            {
                OnPublishError.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, nameof(ConnectionEstablished), "Failed to invoke RegisterRecommendationAgent", ex.Message));
            }
        }
        /// <summary>
        /// Reloads everything from the API under the semaphore. Rules are built and ordered,
        /// variable lists are collected per recommendation, a new master context is declared, and
        /// each variable gets a parser with nested variables inlined. On any exception the previous
        /// rules are kept, or an empty array on the first load, and the error is published.
        /// </summary>
        private void UpdateRules(long recommendationId, long version, int status)
        {
            this.lockObject.Wait();

            try
            {
                Dictionary<long, List<RecommendationVariable>> recommendations = new Dictionary<long, List<RecommendationVariable>>();
                // Blocks on the async call; cancelling the stop token cancels the call.
                var rules = this.appDesignerApi.GetRecommendationsAsync(this.UniqueId, this.stopSource.Token).GetAwaiter().GetResult();
                // Each filter string is parsed here, so one bad filter fails the whole reload.
                // OrderBy is stable and puts a null executionOrder before any number.
                var loadedRules = rules.Select(r => new Rule(r.Id, r.RecommendationId, r.Name, r.Title, r.Description, RalvaVik.Filter.Parser.ExpressionReader.Evaluate(r.Filter),
                    r.AutoResolve, r.Recommendation.EnableExecutionOrder, r.ExecutionOrder)).OrderBy(r => r.executionOrder).ToArray();
                // The first rule of a recommendation that has a variable list supplies it. A rule
                // with a null list adds nothing, so a later rule of the same recommendation can
                // still supply one.
                foreach (var rule in rules)
                {
                    if (!recommendations.ContainsKey(rule.RecommendationId.Value))
                    {
                        if (rule.Recommendation.RecommendationVariable != null)
                            recommendations.Add(rule.RecommendationId.Value, rule.Recommendation.RecommendationVariable.ToList());
                    }
                }

                //Initialize our variables and context
                var variables = new Dictionary<long, Variables>();
                var contextMaster = new Context();
                foreach (var recSet in recommendations.Values)
                {
                    foreach (RecommendationVariable rv in recSet)
                    {
                        // Variables are declared as {Variable.Name}, with the type parsed from its
                        // name string; an unknown type name makes Enum.Parse throw and stops the
                        // reload.
                        contextMaster.Set(ToAppDesignerVariable("Variable", rv.Name), null, (ExpressionParser.Enums.Types)Enum.Parse(typeof(ExpressionParser.Enums.Types), rv.Type));
                    }
                }
                foreach (XMIoT.Framework.Attribute attribute in this.thisOutputs)
                {
                    // Output attributes, the six added ones among them, are declared as
                    // {Field.Name}.
                    contextMaster.Set(ToAppDesignerVariable("Field", attribute.Name), null, (ExpressionParser.Enums.Types)Enum.Parse(typeof(ExpressionParser.Enums.Types), attribute.Type.ToString()));
                }

                //Fill our expressions/dic
                foreach (var recKVP in recommendations)
                {
                    Variables variableSet = new Variables(recKVP.Key);

                    foreach (RecommendationVariable rec in recKVP.Value)
                    {
                        // The name list starts with the variable's own name, so a direct
                        // self-reference is caught as recursive.
                        var expr = ReplaceNested(rec.Value, recKVP.Value, new List<string> { rec.Name });
                        //Add expression
                        variableSet.expressions.Add(rec.Name, new Parser(expr, contextMaster));
                    }
                    variables.Add(recKVP.Key, variableSet);
                }

                // Rules, variables and context are swapped in together once all are built, so
                // Receive never sees a half-built set.
                this.variables = variables;
                this.contextMaster = contextMaster;
                this.rules = loadedRules;
            }
            catch (Exception ex)
            {
                // Keeps the last good rule set.
                this.rules = this.rules ?? new Rule[0] { };
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, nameof(UpdateRules), $"Could not update rules because ", ex.Message));
            }
            finally
            {
                this.lockObject.Release();
            }
        }
        /// <summary>
        /// Builds the placeholder form used in expressions; for example, category Field and name
        /// Temp give "{Field.Temp}".
        /// </summary>
        public string ToAppDesignerVariable(string category, string name)
        {
            return "{" + category + "." + name + "}";
        }
        /// <summary>
        /// Recursively inlines every {Variable.Name} reference with that variable's expression,
        /// in parentheses, using the list as a stack of names being expanded. Example: with
        /// A = "{Variable.B} * 2" and B = "{Field.T} + 1", A becomes "({Field.T} + 1) * 2". Field
        /// references and unknown names are left as they are.
        /// </summary>
        public string ReplaceNested(string expression, List<RecommendationVariable> variables, List<string> variableNames)
        {
            string formatted = expression;
            // Scans the original text but replaces in the copy. Replace swaps every occurrence of
            // the same placeholder at once, so later repeats find nothing left to change.
            for (int start = 0, i = 0; i < expression.Length; i++)
            {
                if (expression[i] == '{')
                {
                    // Find start of outer/existing expression
                    start = i;

                    // Find start of name
                    int nameStart = -1;
                    int nameEnd = -1;
                    // Moves to the first dot after the brace; nameStart becomes that dot's index,
                    // or stays -1 when no dot follows.
                    while (i < expression.Length && expression[i] != '.')
                    {
                        i++;

                        if (i < expression.Length && expression[i] == '.')
                        {
                            nameStart = i;
                        }
                    }

                    // Find end of name
                    if (nameStart != -1)
                    {
                        // Moves to the closing brace; if there is none, nameEnd stays -1 and the
                        // placeholder is left alone.
                        while (i < expression.Length && expression[i] != '}')
                        {
                            i++;

                            if (i < expression.Length && expression[i] == '}')
                            {
                                nameEnd = i;
                            }
                        }
                    }

                    if (nameEnd != -1) // Recover context
                    {
                        // Takes the text between the brace and the dot, such as "Variable" in
                        // "{Variable.B}".
                        string contextExpr = expression.Substring(start+1, nameStart-start-1);

                        if (contextExpr == "Variable")
                        {
                            string auxExpr = expression.Substring(start, nameEnd - start + 1);
                            string midExpr = expression.Substring(nameStart + 1, nameEnd - nameStart - 1);

                            RecommendationVariable rec = variables.FirstOrDefault(v => v.Name == midExpr);

                            if (rec != null)
                            {
                                // A name already on the stack means a cycle. With A =
                                // "{Variable.B}" and B = "{Variable.A}", expanding A pushes B,
                                // then B meets A, and the message names A as the root.
                                if (variableNames.Contains(rec.Name))
                                {
                                    throw new Exception("Variable '" + variableNames[0] + "' contains recursive reference to variable '" + rec.Name + "'.");
                                }
                                else
                                {
                                    variableNames.Add(rec.Name);
                                    formatted = formatted.Replace(auxExpr, "(" + ReplaceNested(rec.Value, variables, variableNames) + ")");

                                    // The recursive call must leave the stack as it found it, with
                                    // this name on top, before the name is popped.
                                    if (variableNames.Count == 0 || variableNames[variableNames.Count - 1] != rec.Name)
                                    {
                                        throw new Exception("Expression parsing error - existing variable stack was incorrect");
                                    }
                                    else
                                    {
                                        variableNames.RemoveAt(variableNames.Count - 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return formatted;
        }
        /// <summary>
        /// Reports the server error, then stops the connection after a random wait of 2500 to 9999
        /// ms; the Closed handler then starts it again unless the agent is stopping.
        /// </summary>
        private void AppDesignerError()
        {
            this.OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, nameof(AppDesignerError), "AppDesigner could not assign a rules notification group."));

            // Disconnect connection randomly over a 2500 to 10000 ms period
            Task.Run(async () =>
            {
                await Task.Delay(new Random().Next(2500, 10000));
                await this.connection.StopAsync();
            });
        }
        /// <summary>
        /// Publishes again any error from the first rule load, blocks until the hub connection is
        /// registered, then reloads the rules every five minutes until the stop token is cancelled.
        /// </summary>
        public void Start()
        {
            if (this.createUpdateRulesError != null)
            {
                OnPublishError?.Invoke(this, this.createUpdateRulesError);
                this.createUpdateRulesError = null;
            }

            StartConnection().GetAwaiter().GetResult();

            // Websocket sends are buggy - requires a poll to ensure updates
            this.contextEvents = new List<Context>();
            this.updateRulesPoll = Task.Run(async () =>
            {
                while (!this.stopSource.IsCancellationRequested)
                {
                    try
                    {
                        // Cancellation throws out of the delay and is ignored; the check below
                        // then skips the reload.
                        await Task.Delay(TimeSpan.FromMinutes(5), this.stopSource.Token);
                    }
                    catch (Exception ex) { }

                    if (!this.stopSource.IsCancellationRequested)
                    {
                        UpdateRules(-1, -1, -1);
                    }
                }
            });
        }
        /// <summary>
        /// Maps each framework attribute type to the parser type of the same name; any other value
        /// throws.
        /// </summary>
        public ExpressionParser.Enums.Types GetType(XMIoT.Framework.Settings.Enums.Types type)
        {
            switch (type)
            {
                case XMIoT.Framework.Settings.Enums.Types.String:
                    return ExpressionParser.Enums.Types.String;
                case XMIoT.Framework.Settings.Enums.Types.Long:
                    return ExpressionParser.Enums.Types.Long;
                case XMIoT.Framework.Settings.Enums.Types.Double:
                    return ExpressionParser.Enums.Types.Double;
                case XMIoT.Framework.Settings.Enums.Types.Boolean:
                    return ExpressionParser.Enums.Types.Boolean;
                case XMIoT.Framework.Settings.Enums.Types.DateTime:
                    return ExpressionParser.Enums.Types.DateTime;
                case XMIoT.Framework.Settings.Enums.Types.Int:
                    return ExpressionParser.Enums.Types.Int;
                default:
                    throw new Exception("Type is not recognized.");
            }
        }
        /// <summary>
        /// Handles a batch. It builds a typed context per event, fetches open alerts once if any
        /// rule auto-resolves, and runs every rule. If any rule reports a missing rule, it reloads
        /// the rules once afterwards. An error in one rule is published and the next rule still
        /// runs.
        /// </summary>
        public void Receive(string endpointName, JArray events)
        {
            try
            {
                // Contexts from the last batch are dropped; index n in this list matches the
                // event's position.
                contextEvents.Clear();

                foreach (var evt in events)
                {
                    int n = this.contextEvents.Count;
                    this.contextEvents.Add(contextMaster.Copy());
                    foreach (KeyValuePair<string, JToken> prop in evt as JObject)
                    {
                        // Each field's JSON value is set with the type of that value, overriding
                        // the null placeholder from the master context.
                        var value = ((JValue)prop.Value).Value;
                        // A null JSON value is typed as string. Each event must be a JObject of
                        // plain values; any other token throws, and the batch falls into the outer
                        // catch.
                        this.contextEvents[n].Set("{Field." + prop.Key + "}", value, GetType((value?.GetType() ?? typeof(string)).GetIoTType()));
                    }
                }

                // These are the same JObject instances as in events, so values that RunRule writes
                // show in the batch and carry over to later rules.
                var eventObjects = events.Children().Cast<JObject>().ToList();

                // Read once, so the whole batch uses one rule set even if a reload swaps it.
                var rules = this.rules ?? new Rule[0] { };
                // Shared by all rules in the batch; it records entity and recommendation pairs
                // already triggered by an execution-ordered rule.
                var ignore = new HashSet<(string, long?)>();
                bool updateRules = false;
                IList<RecommendationAlert> openAlerts = new List<RecommendationAlert>();

                // The open alerts of all auto-resolve rules are fetched in one call per batch.
                if (rules.Any(a => a.autoResolve == true))
                    openAlerts = this.appDesignerApi.GetRecommendationAlerts(rules.Where(a => a.autoResolve == true).Select(r => r.id).ToList(), false);
                foreach (Rule rule in rules)
                {
                    try
                    {
                        if (!RunRule(rule, eventObjects, ignore, openAlerts))
                            updateRules = true;
                    }
                    catch(Exception ex)
                    {
                        OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, nameof(Receive), $"Failed to Evaluate rule {rule.id}", ex.ToString(), events));
                    }
                }

                if(updateRules)
                {
                    UpdateRules(-1,-1,-1);
                }
            }
            catch (Exception ex)
            {
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, nameof(Receive), "Failed to get rules", ex.ToString(), events));
            }
        }
        /// <summary>
        /// Runs one rule on the batch in three steps. It computes the recommendation's variables
        /// into each event, triggers an alert for each event that passes the filter, and, for
        /// auto-resolve rules, resolves open alerts of events that fail it. Returns false only when
        /// the API says the rule no longer exists, which stops this rule at that event.
        /// </summary>
        private bool RunRule(Rule rule, List<JObject> eventObjects, HashSet<(string, long?)> ignore, IList<RecommendationAlert> openAlerts)
        {
            // A recommendation with no variable list has no entry in variables, and its events are
            // filtered as they arrived.
            int i;
            //If rule is included in variables collection (i.e. not custom) create our variables on object
            if(variables.ContainsKey(rule.recommendationId.Value))
            {
                i = 0;
                foreach (JObject eventObject in eventObjects)
                {
                    foreach (KeyValuePair<string, Parser> expression in variables[rule.recommendationId.Value].expressions)
                    {
                        // The parsers are shared, so each one is pointed at this event's context
                        // before it is evaluated; the result is written into the event under the
                        // variable's name, replacing any existing property.
                        expression.Value.Context = contextEvents[i];
                        if (!eventObject.ContainsKey(expression.Key))
                            eventObject.Add(expression.Key, JToken.FromObject(expression.Value.Evaluate()));
                        else
                            eventObject[expression.Key] = JToken.FromObject(expression.Value.Evaluate());
                    }
                    i++;
                }
            }

            //Filter after calculating our expressions
            JObject[] filteredEvents = eventObjects.Where(p => rule.filter.Evaluate(p)).ToArray();

            foreach (JObject filteredEvent in filteredEvents)
            {
                try
                {
                    // The configured entity attribute must be on the event; if it is not, this
                    // throws and the error is published for this event.
                    string entityId = filteredEvent[config[Trigger.ATTRIBUTE_ENTITY_ID]].ToString();
                    if (rule.enableExecutionOrder == true)
                    {
                        // Execution-ordered rules claim the entity for their recommendation, and
                        // the event is skipped if an earlier rule in this batch already did so. If
                        // rules ordered 1 and 2 of one recommendation both match an entity, only
                        // rule 1 triggers.
                        if (!ignore.Add((entityId, rule.recommendationId)))
                        {
                            continue;
                        }
                    }

                    // Sends the event JSON with the rule id and entity id; the result tells
                    // whether the alert is new.
                    var result = this.appDesignerApi.TriggerRecommendationAlert(rule.id, entityId, filteredEvent.ToString());
                    if (result.ResponseCode == "ERR_RULE_NOT_FOUND")
                    {
                        OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "TriggerRecommendationAlert", "Rule was not published or did not exist when triggering Rule " + rule.id.ToString(), string.Empty));

                        return false;
                    }
                    // Publishes when the alert is new, or when FirstOccurenceOnly is blank or
                    // false. With the setting "true", a repeat alert (IsNew not true) is not
                    // published; text that is not a boolean throws and is reported for this event.
                    if (result.IsNew == true || string.IsNullOrWhiteSpace(config[Trigger.ATTRIBUTE_FIRST_OCCURENCE]) || !Convert.ToBoolean(config[Trigger.ATTRIBUTE_FIRST_OCCURENCE]))
                    {
                        // A copy of the event gets the six added attributes, with the title and
                        // description rendered from the event's values.
                        var outputEvent = new JObject(filteredEvent);
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_NOTIFICATION_ID] = result.Id;
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_RULE_NAME] = rule.name;
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_NOTIFICATION_CREATEEDTIME] = result.CreatedTime;
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_NOTIFICATION_ISNEW] = result.IsNew;
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_RULE_TITLE] = substitute(rule.title, filteredEvent);
                        outputEvent[Trigger.OUTPUT_ATTRIBUTE_RULE_DESCRIPTION] = substitute(rule.description, filteredEvent);

                        OnPublish.Invoke(this, new OnPublishArgs(new JArray(outputEvent), OutputEndpoint));
                    }
                }
                catch (Exception ex)
                {
                    OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "TriggerRecommendationAlert", $"Failed to Trigger Recommendation for Rule ${rule.id} and Entity Id ${filteredEvent[config[Trigger.ATTRIBUTE_ENTITY_ID]]?.ToString()}", ex.Message, new JArray(filteredEvent)));
                }
            }

            // Events that fail the filter are checked against the open alerts fetched in Receive;
            // only entities with an open alert for this rule are resolved.
            if (rule.autoResolve == true)
            {
                //Get all the events that no longer meet the criteria for BEING an event
                var falseEvents = eventObjects.Where(p => !rule.filter.Evaluate(p)).ToArray();

                foreach (JObject falseEvent in falseEvents)
                {
                    try
                    {
                        var count = openAlerts.Where(a => a.EntityId == falseEvent[config[Trigger.ATTRIBUTE_ENTITY_ID]].ToString() && a.RuleId == rule.id).Count();

                        if (count > 0)
                            this.appDesignerApi.ResolveRecommendation(rule.id, falseEvent[config[Trigger.ATTRIBUTE_ENTITY_ID]].ToString());
                    }
                    catch (Exception ex)
                    {
                        OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "ResolveRecommendationAlert", $"Failed to Resolve Recommendation for Rule ${rule.id} and Entity Id ${falseEvent[config[Trigger.ATTRIBUTE_ENTITY_ID]]?.ToString()}", ex.Message, new JArray(falseEvent)));
                    }
                }
            }

            return true;
        }
        /// <summary>
        /// Cancels first, so Connection_Closed does not reconnect and the poll loop ends. Then it
        /// stops the hub, waits for the poll task and disposes the hub handlers.
        /// </summary>
        public void Destroy()
        {
            this.stopSource.Cancel();
            this.connection?.StopAsync().GetAwaiter().GetResult();
            try { this.updateRulesPoll?.GetAwaiter().GetResult(); } catch (Exception ex) { }
            foreach (var sub in this.subscriptions)
                sub.Dispose();
        }
        /// <summary>
        /// Sets config from the parameters and checks the URL, key and entity attribute. Messages
        /// are numbered in the order found, so a missing URL and a missing entity give "Error 1"
        /// and "Error 2".
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            int errorCount = 1;
            List<string> errors = new List<string>();

            config = new Configuration { Parameters = parameters };

            if (string.IsNullOrWhiteSpace(Url))
                errors.Add($"Error {errorCount++}: App Designer URL is not specified.");
            if (string.IsNullOrWhiteSpace(Key))
                errors.Add($"Error {errorCount++}: App Designer Key is not specified.");

            // When set, the entity attribute must be one of the parent's output attribute names.
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_ENTITY_ID]))
                errors.Add($"Error {errorCount++}: Entity Identifier is not specified.");
            else if (!GetParentOutputs().Any(a => a.Name == config[ATTRIBUTE_ENTITY_ID]))
            {
                errors.Add($"Error {errorCount++}: Entity Identifier is not found in Input payload.");
            }

            return errors.ToArray();
        }
        /// <summary>
        /// Asks the host, through OnRequestParentOutputAttributes, for the parent output attributes
        /// of the Input endpoint.
        /// </summary>
        private IEnumerable<Attribute> GetParentOutputs()
        {
            var args = new OnRequestParentOutputAttributesArgs(UniqueId, Trigger.InputEndpoint);
            OnRequestParentOutputAttributes.Invoke(this, args);
            return args.ParentOutputs;
        }
        /// <summary>
        /// Parent attributes with any of the six added names are removed and the six are added with
        /// fixed types, so each added name appears once.
        /// </summary>
        private IEnumerable<Attribute> GetAllOutputAttributes()
        {
            return GetParentOutputs().Where(o => o.Name != OUTPUT_ATTRIBUTE_NOTIFICATION_ID && o.Name != OUTPUT_ATTRIBUTE_RULE_NAME && o.Name != OUTPUT_ATTRIBUTE_NOTIFICATION_CREATEEDTIME && o.Name != OUTPUT_ATTRIBUTE_NOTIFICATION_ISNEW && o.Name != OUTPUT_ATTRIBUTE_RULE_TITLE && o.Name != OUTPUT_ATTRIBUTE_RULE_DESCRIPTION).Union
                (new Attribute[]{
                    new Attribute (OUTPUT_ATTRIBUTE_NOTIFICATION_ID, XMIoT.Framework.Settings.Enums.Types.Long),
                    new Attribute (OUTPUT_ATTRIBUTE_RULE_NAME, XMIoT.Framework.Settings.Enums.Types.String),
                    new Attribute (OUTPUT_ATTRIBUTE_NOTIFICATION_CREATEEDTIME, XMIoT.Framework.Settings.Enums.Types.DateTime),
                    new Attribute (OUTPUT_ATTRIBUTE_NOTIFICATION_ISNEW, XMIoT.Framework.Settings.Enums.Types.Boolean),
                    new Attribute (OUTPUT_ATTRIBUTE_RULE_TITLE, XMIoT.Framework.Settings.Enums.Types.String),
                    new Attribute (OUTPUT_ATTRIBUTE_RULE_DESCRIPTION, XMIoT.Framework.Settings.Enums.Types.String),
                });
        }
        /// <summary>
        /// Renders a rule's rich-text template. Each matched span element with a data-id becomes
        /// the event property of that trimmed id, or nothing if the event has no such property.
        /// Then all remaining tags are stripped, so "Level &lt;b&gt;high&lt;/b&gt;" renders as
        /// "Level high".
        /// </summary>
        internal static string substitute(string template, JObject substitutions)
        {

            // A match runs lazily from "<span" through data-id="..." to a closing span tag, one
            // more character and a second closing span tag; group 1 holds the id.
            string rendered = Regex.Replace(template, @"<span.*?data-id=""(.*?)"".*?<\/span>.<\/span>", m => substitutions[m.Groups[1].Value.Trim()]?.ToString() ?? String.Empty);
            rendered = Regex.Replace(rendered, @"<[^>]*>", String.Empty);
            return rendered;
        }
        /// <summary>
        /// Attached only during Create; keeps the latest error for Start.
        /// </summary>
        private void createUpdateStoreError(object sender, OnErrorArgs e)
        {
            this.createUpdateRulesError = e;
        }

        /// <summary>
        /// Holds the parsers for one recommendation's variables, keyed by variable name; each
        /// expression already has nested variables inlined.
        /// </summary>
        private class Variables
        {
            public long recommendationId;
            public Dictionary<string, Parser> expressions;

            public Variables(long id)
            {
                this.recommendationId = id;
                this.expressions = new Dictionary<string, Parser>();
            }
        }
        /// <summary>
        /// Unchanging snapshot of one rule from the API with its filter parsed; the nullable flags
        /// are compared with true, so null acts as false.
        /// </summary>
        private class Rule
        {
            public readonly long? id;
            public readonly long? recommendationId;
            public readonly string name;
            public readonly string title;
            public readonly string description;
            public readonly FilterExpressionBase filter;
            public readonly bool? autoResolve;
            public readonly bool? enableExecutionOrder;
            public readonly double? executionOrder;

            public Rule(long? id, long? recommendationId, string name, string title, string description, FilterExpressionBase filter, bool? autoResolve, bool? enableExecutionOrder, double? executionOrder)
            {
                this.id = id;
                this.recommendationId = recommendationId;
                this.name = name;
                this.title = title;
                this.description = description;
                this.filter = filter;
                this.autoResolve = autoResolve;
                this.enableExecutionOrder = enableExecutionOrder;
                this.executionOrder = executionOrder;
            }
        }
    }
}
