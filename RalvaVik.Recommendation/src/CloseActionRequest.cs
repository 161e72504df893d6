/*
 * An agent that takes incoming events, reads an action id from a configured attribute of each
 * event, and asks the App Designer integration API to close that action request. It then publishes
 * the same event array on "Output". The App Designer key and address come either from literal
 * settings or from variable names resolved through OnVariableRequest, and the key is always passed
 * through OnDecryptRequest. GetConfigurationTemplate builds the settings form and test-connects
 * with the entered values. Create must run before Receive, because it stores the configuration and
 * builds the API client that Receive uses.
 */
using AppDesigner.Integration;
using AppDesigner.Integration.Api;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;

namespace RalvaVik.Recommendation
{
    internal class CloseActionRequest : IAgent, IReceivingAgent, IUsesVariable
    {
        private Configuration config;

        private RalvaVikAppDesignerIntegrationAPI ADApi;

        public long UniqueId { get; set; }

        public event EventHandler<OnPublishArgs> OnPublish;

        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;

        public event EventHandler<OnVariableRequestArgs> OnVariableRequest;

        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;

        /// <summary>
        /// False when the setting is missing or is not a parseable boolean.
        /// </summary>
        private bool UseVariables => bool.TryParse(config["UseVariables"], out bool val) && val;

        private string ADKey => DecryptParameter(config["ADKey"]);

        /// <summary>
        /// Re-evaluated on each access, so each read raises the variable request and then the
        /// decrypt request again.
        /// </summary>
        private string ADKeyVar => DecryptParameter(GetVariableValue(config["ADKeyVar"]));

        private string ADUri => config["ADUri"];

        private string ADUriVar => GetVariableValue(config["ADUriVar"]);

        private string ActionIdAttr => config["ActionIdAttr"];

        /// <summary>
        /// The result is whatever a handler left in args.Value, so the lookup depends on a
        /// subscriber being attached.
        /// </summary>
        public string GetVariableValue(string variableName)
        {
            var args = new OnVariableRequestArgs(variableName);
            OnVariableRequest?.Invoke(this, args);
            return args.Value;
        }

        private string DecryptParameter(string value)
        {
            var args = new OnDecryptRequestArgs(value);
            OnDecryptRequest?.Invoke(this, args);
            return args.DecryptedValue;
        }

        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = Settings.Parse(template);

            new Populator(parameters, true).Populate(settings);

            // Settings are looked up by property name, so the template must hold controls with
            // these names and types, or the casts fail.
            var useVariablesSetting = (CheckBox)settings.Find(nameof(UseVariables));
            var adKeySetting = (TextBox)settings.Find(nameof(ADKey));
            var adUriSetting = (TextBox)settings.Find(nameof(ADUri));
            var adKeyVarSetting = (VariableBox)settings.Find(nameof(ADKeyVar));
            var adUriVarSetting = (VariableBox)settings.Find(nameof(ADUriVar));
            var actionIdAttrSetting = (DropDown)settings.Find(nameof(ActionIdAttr));

            // Only string, long and int attributes are offered, because Receive reads the chosen
            // attribute as a long.
            actionIdAttrSetting.Options = GetParentOutputs()
                .Where(o => o.Type == XMIoT.Framework.Settings.Enums.Types.String || o.Type == XMIoT.Framework.Settings.Enums.Types.Long || o.Type == XMIoT.Framework.Settings.Enums.Types.Int)
                .Select(o => new Option()
                {
                    DisplayMemeber = o.Name,
                    ValueMemeber = o.Name
                }).ToList();

            // Exactly one pair of inputs is shown and required. For example, when the box is
            // ticked, only the two variable boxes appear.
            adKeyVarSetting.Visible = adUriVarSetting.Visible = adKeyVarSetting.Required = adUriVarSetting.Required = useVariablesSetting.Value;
            adKeySetting.Visible = adUriSetting.Visible = adKeySetting.Required = adUriSetting.Required = !useVariablesSetting.Value;
            // Clears any error text from an earlier render before the checks below may set it
            // again.
            adUriVarSetting.HelpText = adUriSetting.HelpText = string.Empty;

            string key;
            string uriString;

            if (useVariablesSetting.Value)
            {
                key = DecryptParameter(GetVariableValue(adKeyVarSetting.Value));

                uriString = GetVariableValue(adUriVarSetting.Value);
            }
            else
            {
                key = DecryptParameter(adKeySetting.Value);

                uriString = adUriSetting.Value;
            }

            // The connection test is skipped until both key and address are filled in, and the
            // form is returned as populated.
            if (string.IsNullOrWhiteSpace(key) || string.IsNullOrWhiteSpace(uriString)) return settings.ToString();

            Uri uri;
            try
            {
                uri = new Uri(uriString);
            }
            catch (UriFormatException)
            {
                adUriVarSetting.HelpText = adUriSetting.HelpText = "Uri format is invalid.";
                return settings.ToString();
            }

            // GetRulesWithForms serves only as a connection probe. Its result is discarded, and
            // any exception becomes help text rather than an error.
            var api = new RalvaVikAppDesignerIntegrationAPI(uri, new Credentials(UniqueId, key));
            try
            {
                api.GetRulesWithForms();
            }
            catch (Exception)
            {
                adUriVarSetting.HelpText = adUriSetting.HelpText = "Unable to connect to App Designer.";
            }

            return settings.ToString();
        }

        public IEnumerable<XMIoT.Framework.Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // The agent declares no input attributes of its own.
            return Array.Empty<XMIoT.Framework.Attribute>();
        }

        private IEnumerable<XMIoT.Framework.Attribute> GetParentOutputs()
        {
            // Asks the host for the attributes produced by whatever is wired to this agent's
            // "Input" endpoint.
            var args = new OnRequestParentOutputAttributesArgs(UniqueId, "Input");
            OnRequestParentOutputAttributes?.Invoke(this, args);
            return args.ParentOutputs;
        }

        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // Output mirrors the parent's attributes because Receive forwards the incoming events
            // untouched.
            return GetParentOutputs();
        }

        public void Create(Configuration configuration)
        {
            config = configuration;

            Uri uri;
            string key;

            // An unparseable address makes the Uri constructor throw, so Create fails instead of
            // leaving ADApi unset.
            if (UseVariables)
            {
                uri = new Uri(ADUriVar);
                key = ADKeyVar;
            }
            else
            {
                uri = new Uri(ADUri);
                key = ADKey;
            }

            ADApi = new RalvaVikAppDesignerIntegrationAPI(uri, new Credentials(UniqueId, key));
        }

        public void Start()
        {
        }

        public void Destroy()
        {
        }

        public void Receive(string endpointName, JArray events)
        {
            // Events are closed one at a time in order. An exception stops the loop, leaves later
            // actions open and skips publishing.
            foreach (JToken data in events)
            {
                var actionId = data[ActionIdAttr].Value<long>();
                ADApi.CloseActionRequest(actionId);
            }

            // Publishes the whole input array once, only after every action in it has been closed.
            OnPublish?.Invoke(this, new OnPublishArgs(events, "Output"));
        }

        public string[] Validate(IDictionary<string, string> parameters)
        {
            // Reports no validation errors for any parameters.
            return Array.Empty<string>();
        }
    }
}
