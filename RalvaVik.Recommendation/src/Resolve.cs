/*
 * Receives batches of JSON events, reads an alert identifier from each one using the attribute
 * name picked in configuration, and asks the App Designer integration client to resolve that
 * recommendation alert. The URL and key come either straight from configuration or from host
 * variables, depending on the UseConnectionVariables setting. Secrets are decrypted through the
 * host's OnDecryptRequest event. Create must run before Receive, because it builds the API client
 * from Url and Key. A failure on one event is reported through OnPublishError, and afterwards the
 * whole batch is forwarded to the Output endpoint.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.SqlServer.Server;
using System.Net.Http;
using XMIoT.Framework;
using XMIoT.Framework.Settings;

using Newtonsoft.Json.Linq;

using AppDesigner.Integration;
using AppDesigner.Integration.Api.Models;
using AppDesigner.Integration.Api;

namespace RalvaVik.Recommendation
{
    public partial class Resolve : IAgent, IReceivingAgent, IPublishesError, IUsesVariable
    {
        const string InputEndpoint = "Input";
        const string OutputEndpoint = "Output";
        const string ATTRIBUTE_KEY = "Key";
        const string ATTRIBUTE_URL = "Url";
        const string ATTRIBUTE_ALERT_ID = "AlertIdAttribute";
        private Configuration config;
        private RalvaVikAppDesignerIntegrationAPI appDesignerApi;
        private bool UseConnectionVariables
        {
            get
            {
                // TryParse leaves bResult false when the setting is missing or is not a boolean
                // string, so direct URL and key settings are the default.
                bool.TryParse(config["UseConnectionVariables"], out bool bResult);
                return bResult;
            }
        }
        /// <summary>
        /// With variables on, vKey holds a variable name whose value is fetched and then decrypted.
        /// Otherwise the stored Key setting itself is decrypted.
        /// </summary>
        string Key => UseConnectionVariables ? GetVariableValue(config["vKey"], true) : decrypt(config[ATTRIBUTE_KEY]);
        string Url => UseConnectionVariables ? GetVariableValue(config["vUrl"]) : config[ATTRIBUTE_URL];

        public long UniqueId { get; set; }
        public string ServerHubEndpoint
        {
            get
            {
                return Url.EndsWith("/") ? Url + "hubs/integration" : Url + "/hubs/integration";
            }
        }

        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnErrorArgs> OnPublishError;
        public event EventHandler<OnVariableRequestArgs> OnVariableRequest;

        public string GetVariableValue(string variableName, bool isEncrypted = false)
        {
            var args = new OnVariableRequestArgs(variableName);
            this.OnVariableRequest?.Invoke(this, args);
            // The host fills args.Value through OnVariableRequest, and the value is decrypted only
            // when the caller marks it as encrypted.
            return isEncrypted ? decrypt(args.Value) : args.Value;
        }

        private string decrypt(string value)
        {
            var args = new OnDecryptRequestArgs(value);
            this.OnDecryptRequest?.Invoke(this, args);
            return args.DecryptedValue;
        }

        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = Settings.Parse(template);
            var populator = new Populator(parameters, true);
            populator.Populate(settings);

            var UseConnVarsSetting = settings.Find("UseConnectionVariables") as CheckBox;

            var UrlSetting = settings.Find(ATTRIBUTE_URL) as TextBox;
            var KeySetting = settings.Find(ATTRIBUTE_KEY) as TextBox;
            var vUrlSetting = settings.Find("vUrl") as VariableBox;
            var vKeySetting = settings.Find("vKey") as VariableBox;

            // The checkbox switches which pair of settings is shown and required: the direct text
            // boxes when unchecked, the variable boxes (below) when checked.
            KeySetting.Visible = KeySetting.Required = UrlSetting.Visible = UrlSetting.Required = !UseConnVarsSetting.Value;
            vUrlSetting.Visible = vUrlSetting.Required = vKeySetting.Visible = vKeySetting.Required = UseConnVarsSetting.Value;

            string key, url;
            if (UseConnVarsSetting.Value)
            {
                url = GetVariableValue(vUrlSetting.Value);
                key = GetVariableValue(vKeySetting.Value, true);
            }
            else
            {
                url = UrlSetting.Value;
                key = KeySetting.Value;
            }

            var alertIdSetting = settings.Find(ATTRIBUTE_ALERT_ID) as DropDown;

            // The dropdown choices are the names of the attributes that the upstream agent
            // outputs.
            alertIdSetting.Options = this.GetOutputAttributes(null, parameters).Select(i => new Option() { DisplayMemeber = i.Name, ValueMemeber = i.Name })?.ToList() ?? new List<Option>();
            // Clears a saved selection that the current upstream attributes no longer offer.
            if (!alertIdSetting.Options.Any(c => c.ValueMemeber == alertIdSetting.Value))
                alertIdSetting.Value = "";

            return settings.ToString();
        }

        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // Always asks for the parent outputs of the Input endpoint, whatever endpoint is
            // passed in, so this agent reports the same attributes it receives.
            var args = new OnRequestParentOutputAttributesArgs(UniqueId, InputEndpoint);
            OnRequestParentOutputAttributes.Invoke(this, args);
            return args.ParentOutputs;
        }

        public void Create(Configuration configuration)
        {
            this.config = configuration;

            var credentials = new Credentials(this.UniqueId, Key);
            // new Uri throws when Url is not a valid absolute URI, so Create fails before any
            // event arrives.
            this.appDesignerApi = new RalvaVikAppDesignerIntegrationAPI(new Uri(Url), credentials);
        }

        public void Start()
        {
        }

        public void Receive(string endpointName, JArray events)
        {
            foreach (var e in events)
            {
                try
                {
                    // The configured attribute's value is turned into text and parsed as a long,
                    // for example "42" gives 42. A missing or non-numeric value throws and is
                    // handled by the catch below.
                    this.appDesignerApi.ResolveRecommendationAlert(long.Parse(e[config[ATTRIBUTE_ALERT_ID]]?.ToString()));
                }
                catch (Exception ex)
                {
                    // The error carries only the failing event, wrapped in its own JArray, and the
                    // loop goes on to the next event.
                    this.OnPublishError?.Invoke(this, new OnErrorArgs(this.UniqueId, DateTime.UtcNow, "ResolveRecommendationAlert", "Failed to Resolve Recommendation for Notification $" + e[config[ATTRIBUTE_ALERT_ID]]?.ToString(), ex.Message, new JArray(e)));
                }

            }

            // Publishes after the loop, so every event in the batch is forwarded, including the
            // ones that failed.
            OnPublish?.Invoke(this, new OnPublishArgs(events, OutputEndpoint));
        }

        public void Destroy()
        {
        }

        public string[] Validate(IDictionary<string, string> parameters)
        {
            // Starts at 1 so the messages are numbered 1, 2, 3 in the order the checks fail.
            int errorCount = 1;
            List<string> errors = new List<string>();

            // Replaces the stored configuration with the candidate parameters so the Url and Key
            // properties read the values being validated.
            this.config = new Configuration() { Parameters = parameters };


            if (string.IsNullOrWhiteSpace(Url))
                errors.Add(String.Format("Error {0}: App Designer URL is not specified.", errorCount++));

            if (string.IsNullOrWhiteSpace(Key))
                errors.Add(String.Format("Error {0}: App Designer Key is not specified.", errorCount++));

            // The existence check against the input attributes runs only when an identifier has
            // been chosen, so each case gives at most one message.
            if (string.IsNullOrWhiteSpace(config[ATTRIBUTE_ALERT_ID]))
                errors.Add(String.Format("Error {0}: Notification Identifier is not specified.", errorCount++));
            else if (!GetOutputAttributes(InputEndpoint, parameters).Any(a => a.Name == config[ATTRIBUTE_ALERT_ID]))
                errors.Add(String.Format("Error {0}: Notification Identifier is not found in Input payload.", errorCount++));
            return errors.ToArray();
        }
    }
}
