/*
 * Acts as a pipeline agent that writes incoming event fields and comments back to App Designer
 * recommendation alerts and passes the events on unchanged. The URL and key come either from plain
 * settings or from connection variables, and the host resolves them through the OnVariableRequest
 * and OnDecryptRequest events. GetConfigurationTemplate fills the settings dropdowns from the API.
 * GetInputAttributes derives the event schema from the selected rule's controls. Create must run
 * before Receive, because it sets up the task list and API client that Receive uses. Validate and
 * GetInputAttributes both overwrite the shared config, and the Url and Key properties read it.
 */
using System;

using System.Text.RegularExpressions;
using AppDesigner.Integration.Api;
using System.Net.Http;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace RalvaVik.Recommendation
{
    public class Update : XMIoT.Framework.IAgent, XMIoT.Framework.IReceivingAgent, XMIoT.Framework.IPublishesError, XMIoT.Framework.IUsesVariable
    {
        const string InputEndpoint = "Input";
        const string OutputEndpoint = "Output";

        const string ATTRIBUTE_KEY = "Key";
        const string ATTRIBUTE_URL = "Url";
        const string ATTRIBUTE_RECOMMENDATION_ID = "RecommendationId";
        const string ATTRIBUTE_RULE_IDS = "RuleIds";

        const string INPUT_ATTRIBUTE_ALERT_ID = "NotificationID";
        const string Comments_Key = "Comments";
        const string ATTRIBUTE_VERSION = "Version";

        const string GROUP_RECOMMENDATION_ID = "Recommendation";
        XMIoT.Framework.Configuration config;

        private AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI appDesignerApi;
        private List<Task> tasks;
        /// <summary>
        /// A missing or non-boolean setting counts as false, which selects the plain Url and Key
        /// settings.
        /// </summary>
        bool UseConnectionVariables => bool.TryParse(config["UseConnectionVariables"], out bool result) ? result : false;
        /// <summary>
        /// Both paths decrypt: the variable path decrypts the variable's value, and the plain path
        /// decrypts the stored Key setting.
        /// </summary>
        string Key => UseConnectionVariables ? GetVariableValue(config["vKey"], true) : decrypt(config[ATTRIBUTE_KEY]);
        string Url => UseConnectionVariables ? GetVariableValue(config["vUrl"]) : config[ATTRIBUTE_URL];
        public long UniqueId { get; set; }

        public event EventHandler<XMIoT.Framework.OnPublishArgs> OnPublish;
        public event EventHandler<XMIoT.Framework.OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<XMIoT.Framework.OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<XMIoT.Framework.OnErrorArgs> OnPublishError;
        public event EventHandler<XMIoT.Framework.OnVariableRequestArgs> OnVariableRequest;

        /// <summary>
        /// The result is whatever a subscriber to OnVariableRequest writes into the args' Value.
        /// With no subscriber, Value stays as the args object set it.
        /// </summary>
        public string GetVariableValue(string variableName, bool isEncrypted = false)
        {
            XMIoT.Framework.OnVariableRequestArgs onVariableArgs = new XMIoT.Framework.OnVariableRequestArgs(variableName);

            OnVariableRequest?.Invoke(this, onVariableArgs);

            return isEncrypted ? decrypt(onVariableArgs.Value) : onVariableArgs.Value;
        }

        /// <summary>
        /// Decryption is done by the host through the OnDecryptRequest event. The result is the
        /// DecryptedValue a subscriber writes back.
        /// </summary>
        private string decrypt(string value)
        {
            XMIoT.Framework.OnDecryptRequestArgs decryptArgs = new XMIoT.Framework.OnDecryptRequestArgs(value);

            this.OnDecryptRequest?.Invoke(this, decryptArgs);

            return decryptArgs.DecryptedValue;
        }


        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = XMIoT.Framework.Settings.Settings.Parse(template);

            new XMIoT.Framework.Settings.Populator(parameters, true).Populate(settings);

            var UseConnectionVariablesAttribute = settings.Find("UseConnectionVariables") as XMIoT.Framework.Settings.CheckBox;
            var urlAttribute = settings.Find(ATTRIBUTE_URL) as XMIoT.Framework.Settings.TextBox;
            var keyAttribute = settings.Find(ATTRIBUTE_KEY) as XMIoT.Framework.Settings.TextBox;

            var vUrlAttribute = settings.Find("vUrl") as XMIoT.Framework.Settings.VariableBox;
            var vKeyAttribute = settings.Find("vKey") as XMIoT.Framework.Settings.VariableBox;

            // The chained assignment shows and requires the plain URL and key fields only when
            // connection variables are off. The next line does the reverse for the variable
            // fields.
            keyAttribute.Visible = urlAttribute.Visible = keyAttribute.Required = urlAttribute.Required = !UseConnectionVariablesAttribute.Value;
            vUrlAttribute.Visible = vKeyAttribute.Visible = vUrlAttribute.Required = vKeyAttribute.Required = UseConnectionVariablesAttribute.Value;

            string url, key;

            if (UseConnectionVariablesAttribute.Value)
            {
                url = GetVariableValue(vUrlAttribute.Value, false);
                // The key is read here without decrypting, because the client constructor below
                // decrypts it on both paths.
                key = GetVariableValue(vKeyAttribute.Value, false);
            }
            else
            {
                url = urlAttribute.Value;
                key = keyAttribute.Value;
            }

            var recommendationGroup = settings.Find(GROUP_RECOMMENDATION_ID) as XMIoT.Framework.Settings.Group;
            // The Recommendation group and its API calls stay hidden until both a URL and a key
            // are present.
            recommendationGroup.Visible = !string.IsNullOrWhiteSpace(url) && !string.IsNullOrWhiteSpace(key);
            if (recommendationGroup.Visible)
            {
                var recommendationIdAttribute = settings.Find(ATTRIBUTE_RECOMMENDATION_ID) as XMIoT.Framework.Settings.DropDown;

                try
                {
                    recommendationIdAttribute.HelpText = string.Empty;
                    // The client is rebuilt on every template request, so changed connection
                    // settings take effect right away.
                    appDesignerApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(new System.Uri(url), new AppDesigner.Integration.Credentials(UniqueId, decrypt(key)));

                    var categories = appDesignerApi.GetRecommendationCategories();

                    if (!String.IsNullOrWhiteSpace(recommendationIdAttribute.Value))
                    {
                        long result;
                        // A stored numeric Id is converted to that category's UniversalId, which
                        // is what the dropdown options use as their values.
                        if (long.TryParse(recommendationIdAttribute.Value, out result))
                            recommendationIdAttribute.Value = categories.FirstOrDefault(r => r.Id == result)?.UniversalId.ToString();
                    }

                    recommendationIdAttribute.Options = categories.Select(r => new XMIoT.Framework.Settings.Option() { DisplayMemeber = r.Name, ValueMemeber = r.UniversalId.ToString() }).ToList();
                    // A selection that matches no current category is cleared, and the rules list
                    // then stays hidden.
                    if (recommendationIdAttribute.Options.Any(c => c.ValueMemeber == recommendationIdAttribute.Value) == false)
                        recommendationIdAttribute.Value = "";


                    var ruleIdAttribute = settings.Find(ATTRIBUTE_RULE_IDS) as XMIoT.Framework.Settings.CheckList;
                    ruleIdAttribute.Visible = false;
                    if (!String.IsNullOrWhiteSpace(recommendationIdAttribute.Value))
                    {
                        ruleIdAttribute.Visible = true;

                        ruleIdAttribute.Options = null;
                        long? recommendationId = categories.FirstOrDefault(r => r.UniversalId.ToString() == recommendationIdAttribute.Value).Id;
                        var rules = appDesignerApi.GetAllRecommendations(recommendationId).ToList();

                        if (!String.IsNullOrWhiteSpace(parameters[ATTRIBUTE_RULE_IDS]))
                        {
                            long resultRule;
                            // If the first stored rule value parses as a number, the stored values
                            // are treated as Ids and replaced with the matching rules'
                            // UniversalIds.
                            if (long.TryParse(parameters[ATTRIBUTE_RULE_IDS].Split(',').FirstOrDefault(), out resultRule))
                                ruleIdAttribute.Value = String.Join(",", rules.Where(r => parameters[ATTRIBUTE_RULE_IDS].Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId));
                        }

                        ruleIdAttribute.Options = rules.Select(r => new XMIoT.Framework.Settings.SelectableOption() { DisplayMemeber = $"{r.Name} - (v{r.RecommendationVersion})", ValueMemeber = r.UniversalId.ToString() }).ToList();

                        // The first selected rule decides the choices. Once one is selected, the
                        // options shrink to the recommendations the API reports as having like
                        // fields with it.
                        var ruleId = rules.FirstOrDefault(r => r.UniversalId.ToString() == ruleIdAttribute.Value?.Split(',').FirstOrDefault())?.Id;
                        if (ruleId != null)
                        {
                            ruleIdAttribute.Options = null;
                            ruleIdAttribute.Options = appDesignerApi.GetRecommendationsWithLikeFields(ruleId, recommendationId).Select(r => new XMIoT.Framework.Settings.SelectableOption() { DisplayMemeber = $"{r.Name} - (v{r.RecommendationVersion})", ValueMemeber = r.UniversalId.ToString() }).ToList();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any API or lookup failure appears as help text on the recommendation
                    // dropdown instead of failing the template request.
                    recommendationIdAttribute.HelpText = e.Message;
                }
            }

            return settings.ToString();
        }

        public static XMIoT.Framework.Settings.Enums.Types GetControlType(string c)
        {
            // Control type names that are not listed, such as "Slider", fall back to String, the
            // same type text-like controls get.
            switch (c)
            {
                case "Textbox":
                case "Dropdown":
                case "Textarea":
                case "Grid":
                    return XMIoT.Framework.Settings.Enums.Types.String;
                case "Numberbox":
                    return XMIoT.Framework.Settings.Enums.Types.Double;
                case "Datebox":
                    return XMIoT.Framework.Settings.Enums.Types.DateTime;
                case "Checkbox":
                    return XMIoT.Framework.Settings.Enums.Types.Boolean;
                default:
                    return XMIoT.Framework.Settings.Enums.Types.String;
            }
        }

        public IEnumerable<XMIoT.Framework.Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            List<XMIoT.Framework.Attribute> attributes = new List<XMIoT.Framework.Attribute>();
            this.config = new XMIoT.Framework.Configuration() { Parameters = parameters };

            // With any validation error the agent exposes no attributes at all, instead of calling
            // the API with incomplete settings.
            if (this.Validate(parameters).Length == 0)
            {
                try
                {
                    this.appDesignerApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(new System.Uri(this.Url), new AppDesigner.Integration.Credentials(UniqueId, this.Key));

                    List<AppDesigner.Integration.Api.Models.Control> controls = new List<AppDesigner.Integration.Api.Models.Control>();

                    // The first rule value may be a numeric Id, used directly, or a UniversalId,
                    // which is resolved through the selected recommendation's rules below.
                    if (long.TryParse(config[ATTRIBUTE_RULE_IDS].Split(',')[0], out long result))
                        controls = this.appDesignerApi.GetControls(long.Parse(config[ATTRIBUTE_RULE_IDS].Split(',')[0])).ToList();
                    else
                    {
                        long? recommendationId = this.appDesignerApi.GetRecommendationCategories().FirstOrDefault(r => r.UniversalId.ToString() == config[ATTRIBUTE_RECOMMENDATION_ID]).Id;
                        var rules = this.appDesignerApi.GetAllRecommendations(recommendationId).ToList();

                        var ruleId = rules.Where(r => config[ATTRIBUTE_RULE_IDS].Split(',').Contains(r.UniversalId.ToString())).FirstOrDefault()?.Id;
                        controls = this.appDesignerApi.GetControls(ruleId).ToList();
                    }

                    // Each control becomes an attribute typed by GetControlType. The alert ID
                    // attribute is added so Receive can find which alert to update.
                    attributes = controls.Select(f => new XMIoT.Framework.Attribute(f.Name, GetControlType(f.Type))).Union(new[]
                                             {
                                                    new XMIoT.Framework.Attribute(INPUT_ATTRIBUTE_ALERT_ID, XMIoT.Framework.Settings.Enums.Types.Long)
                                             }).ToList();

                    attributes.Add(new XMIoT.Framework.Attribute(Comments_Key, XMIoT.Framework.Settings.Enums.Types.String));
                }
                catch (Exception e)
                {
                    // Only the message is carried over, so the original exception type and stack
                    // trace are lost to callers.
                    throw new Exception(e.Message);
                }
            }

            return attributes;
        }

        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // The output schema equals the input schema because Receive publishes the received
            // events without changing them.
            return GetInputAttributes(InputEndpoint, parameters);
        }

        public void Create(XMIoT.Framework.Configuration configuration)
        {
            this.config = configuration;
            tasks = new List<Task>();
            // Url and Key read the config assigned just above, so this assignment must come first.
            this.appDesignerApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(new System.Uri(this.Url), new AppDesigner.Integration.Credentials(UniqueId, this.Key));
        }

        public void Start()
        {
        }

        public void Receive(string endpointName, JArray events)
        {
            // Finished field updates are dropped so the list holds only work still running when
            // Destroy waits on it.
            tasks.RemoveAll(t => t.IsCompleted);
            foreach (JObject e in events)
            {
                try
                {
                    if (e.ContainsKey(Comments_Key))
                    {
                        string comments = (string)e[Comments_Key];
                        if (!String.IsNullOrEmpty(comments))
                        {
                            // The comment update runs synchronously. If it fails, or the alert ID
                            // is missing or not a number, the outer catch reports it and this
                            // event's field update is never queued.
                            this.appDesignerApi.UpdateRecomAlert(long.Parse(e[INPUT_ATTRIBUTE_ALERT_ID]?.ToString()), comments, true);
                        }
                    }

                    // Field updates run in the background; a failure inside the task is published as
                    // an error when it happens.
                    tasks.Add(Task.Run(async () =>
                    {
                        try
                        {
                            // The whole event serialized as JSON is sent as the field payload for
                            // the alert whose ID it carries.
                            await this.appDesignerApi.UpdateRecommendationAlertFieldsAsync(long.Parse(e[INPUT_ATTRIBUTE_ALERT_ID]?.ToString()), e.ToString());
                        }
                        catch (Exception ex)
                        {
                            OnPublishError?.Invoke(this, new XMIoT.Framework.OnErrorArgs(UniqueId, DateTime.UtcNow, "UpdateRecommendationAlertFields",
                                "Failed to Update Recommendation Alert Fields $" + e[INPUT_ATTRIBUTE_ALERT_ID]?.ToString(), ex.Message, new JArray(e)));
                        }
                    }));
                }

                catch (Exception ex)
                {
                    OnPublishError?.Invoke(this, new XMIoT.Framework.OnErrorArgs(UniqueId, DateTime.UtcNow, "UpdateRecommendationAlert",
                        "Failed to Update Recommendation Alert $" + e[INPUT_ATTRIBUTE_ALERT_ID]?.ToString(), ex.Message, new JArray(e)));
                }
            }

            // All received events are published, including ones whose updates failed. Failures are
            // reported only through OnPublishError.
            OnPublish?.Invoke(this, new XMIoT.Framework.OnPublishArgs(events, OutputEndpoint));
        }

        public void Destroy()
        {
            // Blocks until every queued field update completes.
            Task.WaitAll(tasks.ToArray());
        }

        public string[] Validate(IDictionary<string, string> parameters)
        {
            // Numbers errors in the order found: a missing URL and missing rules give "Error 1:
            // ...URL..." and "Error 2: Rules...".
            int errorCount = 1;
            List<string> errors = new List<string>();

            // Url and Key below read this config, so it is replaced before they are checked. This
            // also changes the config the agent later uses.
            this.config = new XMIoT.Framework.Configuration() { Parameters = parameters };

            if (string.IsNullOrWhiteSpace(this.Url))
                errors.Add(string.Format("Error {0}: App Designer URL is not specified.", errorCount++));

            if (string.IsNullOrWhiteSpace(this.Key))
                errors.Add(string.Format("Error {0}: App Designer Key is not specified.", errorCount++));

            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RECOMMENDATION_ID]))
                errors.Add(string.Format("Error {0}: Recommendation is not selected.", errorCount++));

            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_RULE_IDS]))
                errors.Add(string.Format("Error {0}: Rules are not specified.", errorCount++));

            return errors.ToArray();
        }
    }

    /// <summary>
    /// Reconnection policy for a SignalR client that keeps retrying until its token is cancelled.
    /// </summary>
    internal class UnendingRetryPolicy : Microsoft.AspNetCore.SignalR.Client.IRetryPolicy
    {
        private readonly System.Threading.CancellationToken StopToken;

        public UnendingRetryPolicy(System.Threading.CancellationToken token)
        {
            this.StopToken = token;
        }

        public TimeSpan? NextRetryDelay(Microsoft.AspNetCore.SignalR.Client.RetryContext retryContext)
        {
            // Stop trying to reconnect, if the connector is no longer running (or cancelation is pending).

            if (this.StopToken.IsCancellationRequested)
            {
                // Returning null tells the SignalR client to stop reconnecting.
                return null;
            }

            return GetRetryDelay(retryContext.PreviousRetryCount);
        }

        /// <summary>
        /// The delay backs off by retry count: counts 0–2 wait 5 s, 3 waits 10 s, 4–5 wait 20 s,
        /// and every later count waits 30 s. The first six retries therefore span 5+5+5+10+20+20 =
        /// 65 seconds.
        /// </summary>
        public static TimeSpan GetRetryDelay(long retryCount)
        {
            switch (retryCount)
            {
                case 0:
                case 1:
                case 2:
                    return TimeSpan.FromSeconds(5);
                case 3:
                    return TimeSpan.FromSeconds(10);
                case 4:
                case 5:
                    return TimeSpan.FromSeconds(20);
                default: //From 6 on.
                    return TimeSpan.FromSeconds(30);
            }
        }

    }
}
