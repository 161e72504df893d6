/*
 * Polls an App Designer integration API for action requests and publishes each batch as a JSON
 * array of flat objects. GetConfigurationTemplate builds the settings form: it shows either direct
 * or variable-based connection fields and fills form and recommendation dropdowns from the API,
 * depending on the filter type. Create resolves the endpoint, the key and the filter ids into
 * fields, and Poll reads those fields together with the lastActionId checkpoint. Create must run
 * before Poll, because Poll uses ADApi and the resolved ids. Validate replaces the shared config,
 * so later property reads return the values it checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using AppDesigner.Integration;
using AppDesigner.Integration.Api.Models;
using Newtonsoft.Json.Linq;
using AppDesigner.Integration.Api;

namespace RalvaVik.Recommendation
{
    public class GetActionRequests : IAgent, IPollingAgent, IUsesVariable, IPublishesError
    {
        /// <summary>
        /// Every property below reads this. Create and Validate both overwrite it.
        /// </summary>
        private Configuration config;
        #region Public Methods

        public long UniqueId { get; set; }

        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnVariableRequestArgs> OnVariableRequest;
        public event EventHandler<OnErrorArgs> OnPublishError;

        /// <summary>
        /// The value is true only when the parameter parses as a boolean true. For example, "True"
        /// gives true, while a missing value or "yes" gives false.
        /// </summary>
        bool UseVariables => bool.TryParse(config["UseVariables"], out bool value) && value;

        /// <summary>
        /// The stored key goes through the OnDecryptRequest handler before use.
        /// </summary>
        string ADKey => DecryptParameter(config["ADKey"]);

        /// <summary>
        /// First resolves the variable name to its value through OnVariableRequest, then decrypts
        /// that value.
        /// </summary>
        string ADKeyVar => DecryptParameter(GetVariableValue(config["ADKeyVar"]));

        string ADUri => config["ADUri"];

        string ADUriVar => GetVariableValue(config["ADUriVar"]);

        string FilterType => config["FilterType"];

        /// <summary>
        /// Invoke runs the handlers synchronously, so any value a handler writes into args is
        /// already set when it is returned.
        /// </summary>
        public string GetVariableValue(string variableName)
        {
            var args = new OnVariableRequestArgs(variableName);
            OnVariableRequest?.Invoke(this, args);
            return args.Value;
        }

        private string DecryptParameter(string value)
        {
            var decryptRequestEventArg = new OnDecryptRequestArgs(value);
            OnDecryptRequest?.Invoke(this, decryptRequestEventArg);
            return decryptRequestEventArg.DecryptedValue;
        }

        /// <summary>
        /// Parses the template, overlays the saved parameters, then adjusts control visibility,
        /// options and help text. Each failure point returns the serialized settings early, with
        /// help text explaining why the dropdowns are not filled.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {

            var settings = Settings.Parse(template);
            new Populator(parameters, true).Populate(settings);
            CheckBox useVariablesBox = (CheckBox)settings.Find("UseVariables");
            TextBox adKeyBox = (TextBox)settings.Find("ADKey");
            TextBox adEndpointBox = (TextBox)settings.Find("ADUri");
            VariableBox adKeyVarBox = (VariableBox)settings.Find("ADKeyVar");
            VariableBox adEndpointVarBox = (VariableBox)settings.Find("ADUriVar");
            DropDown filterType = (DropDown)settings.Find("FilterType");
            DropDown recList = (DropDown)settings.Find("RecommendationId");
            DropDown formList = (DropDown)settings.Find("FormId");
            TokenBox recIds = (TokenBox)settings.Find("RecommendationIds");

            // When no filter type is set, the form defaults to recommendation filtering.
            if (string.IsNullOrWhiteSpace(filterType.Value))
            {
                filterType.Value = "Recommendation";
            }

            // All selection controls start hidden. Only the branch for the active filter type
            // reveals its own controls, so an early return leaves them hidden.
            formList.Visible = recIds.Visible = recList.Visible = false;
            // Exactly one connection pair, variable or direct, is visible and required, depending
            // on the checkbox.
            adKeyVarBox.Visible = adEndpointVarBox.Visible = adKeyVarBox.Required = adEndpointVarBox.Required = useVariablesBox.Value;
            adKeyBox.Visible = adEndpointBox.Visible = adKeyBox.Required = adEndpointBox.Required = !useVariablesBox.Value;
            adEndpointBox.HelpText = adEndpointVarBox.HelpText = String.Empty;

            string adKey;
            string adUri;
            if (useVariablesBox.Value)
            {
                adKey = DecryptParameter(GetVariableValue(adKeyVarBox.Value));
                adUri = GetVariableValue(adEndpointVarBox.Value);
            }
            else
            {
                adKey = DecryptParameter(adKeyBox.Value);
                adUri = adEndpointBox.Value;
            }

            // Without both a key and an endpoint, the API is never contacted.
            if (string.IsNullOrWhiteSpace(adKey) || string.IsNullOrWhiteSpace(adUri))
                return settings.ToString();

            try
            {
                // The Uri is built only to validate the format. A malformed endpoint sets the help
                // text instead of throwing out of this method.
                new Uri(adUri);
            }
            catch (UriFormatException)
            {
                adEndpointBox.HelpText = adEndpointVarBox.HelpText = "Uri format is invalid.";
                return settings.ToString();
            }

            var apiContext = new RalvaVikAppDesignerIntegrationAPI(new Uri(adUri), new Credentials(UniqueId, adKey));
            IList<AppDesigner.Integration.Api.Models.Recommendation> recommendations = null;
            IList<RecommendationVersion> versions = null;
            IList<Rule> rules = null;

            long? recommendationId = null;
            if (long.TryParse(recList.Value, out long resultRecId))
            {
                recommendationId = resultRecId;
            }

            try
            {
                
                // Fetched before the branch so the recommendation dropdown has data. The Form
                // branch may later replace it with a form-specific list.
                recommendations = apiContext.GetRecommendationsWithForms();
                //Validation for Form and Recommendation Id
                if (!string.IsNullOrEmpty(filterType.Value) && filterType.Value == "Form")
                {
                    formList.Required = formList.Visible = recIds.Visible = true;
                    recList.Value = "";

                    IList<Form> forms = apiContext.GetForms();
                    // The dropdown options use UniversalId as their value, so a numeric saved
                    // value is treated as an Id and translated. An Id with no matching form
                    // becomes null.
                    if (!string.IsNullOrWhiteSpace(formList.Value) && long.TryParse(formList.Value, out long result))
                    {
                        formList.Value = forms.FirstOrDefault(f => f.Id == result)?.UniversalId.ToString();
                    }

                    formList.Options = forms.Select(f => new Option { DisplayMemeber = f.Name, ValueMemeber = f.UniversalId.ToString() }).ToList() ?? new List<Option>();

                    // Maps the selected UniversalId back to the numeric Id that the API call below
                    // expects.
                    long? formId = forms.FirstOrDefault(r => r.UniversalId.ToString() == formList.Value)?.Id;

                    if (formId.HasValue)
                    {
                        recIds.Options = new List<Option>();
                        recommendations = apiContext.GetRecommendationsWithFormId(formId);
                        string existingRecIds;
                        // Only when the first saved entry parses as a number are the entries
                        // treated as Ids and converted. For example, "12,15" becomes the
                        // UniversalIds of recommendations 12 and 15, joined by a comma. Entries
                        // not among this form's recommendations are dropped.
                        if (parameters.TryGetValue("RecommendationIds", out existingRecIds) && long.TryParse(existingRecIds.Split(',').FirstOrDefault(), out long i))
                        {
                            recIds.Value = string.Join(",", recommendations.Where(r => existingRecIds.Split(',').Contains(r.Id.ToString())).Select(r => r.UniversalId.ToString()));
                        }
                        recIds.Options = recommendations?.Select(r => new Option { DisplayMemeber = r.Name, ValueMemeber = r.UniversalId.ToString() }).ToList() ?? new List<Option>();
                    }
                }
                else
                {
                    formList.Required = false;
                    recList.Visible = true;
                    formList.Value = "";
                    recIds.Value = "";

                    // Uses the same Id-to-UniversalId translation as the form list, so the saved
                    // value matches an option.
                    if (!string.IsNullOrWhiteSpace(recList.Value) && long.TryParse(recList.Value, out long i))
                    {
                        recList.Value = recommendations.FirstOrDefault(r => r.Id.ToString() == recList.Value)?.UniversalId.ToString();
                    }

                    recList.Options = recommendations?.Select(r => new Option { DisplayMemeber = r.Name, ValueMemeber = r.UniversalId.ToString() }).ToList() ?? new List<Option>();
                    // An empty-valued "<None>" option is appended after the fetched
                    // recommendations so the selection can be cleared.
                    recList.Options.Add(new Option { DisplayMemeber = "<None>", ValueMemeber = string.Empty });
                }
            }
            catch (Exception)
            {
                adEndpointBox.HelpText = adEndpointVarBox.HelpText = "Error while connecting to to App Designer.";
                return settings.ToString();
            }

            return settings.ToString();
        }

        #endregion

        #region Private members
        /// <summary>
        /// Filled by Create and read by Poll to choose which action requests to ask for.
        /// </summary>
        long? FormId;
        long? RecommendationId;
        List<AppDesigner.Integration.Api.Models.Recommendation> recommendations = new List<AppDesigner.Integration.Api.Models.Recommendation>();
        List<long?> RecommendationIds = new List<long?>();
        #endregion


        #region Agent Methods

        AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI ADApi;
        /// <summary>
        /// Checkpoint passed to every GetActionRequests call. Create resets it, and Poll sets it to
        /// the Id of the last item in any non-empty response.
        /// </summary>
        long? lastActionId;
        DateTime? lastpolltimestamp;
        Dictionary<string, XMIoT.Framework.Settings.Enums.Types> attrTypes;

        /// <summary>
        /// Builds the API client from the direct or variable settings. A malformed endpoint makes
        /// new Uri throw here. It then resolves the filter settings into FormId and
        /// RecommendationIds, accepting either numeric Ids or UniversalIds.
        /// </summary>
        public void Create(XMIoT.Framework.Configuration configuration)
        {
            config = configuration;

            Uri endPoint;
            string key;
            if (UseVariables)
            {
                endPoint = new Uri(ADUriVar);
                key = ADKeyVar;
            }
            else
            {
                endPoint = new Uri(ADUri);
                key = ADKey;
            }

            ADApi = new AppDesigner.Integration.Api.RalvaVikAppDesignerIntegrationAPI(endPoint, new Credentials(UniqueId, key));

            if(FilterType == "Form")
            {
                // An empty FormId leaves FormId null, and Poll then makes no calls under the Form
                // filter.
                if(!string.IsNullOrWhiteSpace(config["FormId"]))
                {
                    if(long.TryParse(config["FormId"], out long result))
                    {
                        FormId = result;
                    }
                    else
                    {
                        IList<AppDesigner.Integration.Api.Models.Form> forms = ADApi.GetForms();
                        // A UniversalId with no matching form leaves FormId null.
                        FormId = forms.FirstOrDefault(r => r.UniversalId.ToString() == config["FormId"])?.Id;
                    }

                    if(!string.IsNullOrWhiteSpace(config["RecommendationIds"]))
                    {
                        // The first entry decides how the list is read. If it is numeric, every
                        // entry is parsed as an Id; for example, "3,7" gives [3, 7].
                        if (long.TryParse(config["RecommendationIds"].Split(',').FirstOrDefault(), out long i))
                        {
                            RecommendationIds = config["RecommendationIds"].Split(',').Select(r => (long?)long.Parse(r)).ToList();
                        }
                        else
                        {
                            // Otherwise the entries are matched as UniversalIds against this
                            // form's recommendations, and the matches' Ids are kept.
                            IList<AppDesigner.Integration.Api.Models.Recommendation> recs = ADApi.GetRecommendationsWithFormId(FormId);
                            RecommendationIds = recs.Where(r => config["RecommendationIds"].Split(',').Contains(r.UniversalId.ToString())).Select(r => r.Id).ToList();
                        }

                    }
                }
                else
                {
                    FormId = null;
                }
            }
            else {
                FormId = null;
                // With no RecommendationId, the list keeps its current contents. After a first
                // Create it is empty, so FirstOrDefault in Poll passes null.
                if (!string.IsNullOrEmpty(config["RecommendationId"]))
                {
                    if (long.TryParse(config["RecommendationId"], out long recId))
                    {
                        RecommendationIds = new List<long?> { recId };
                    }
                    else
                    {
                        IList<AppDesigner.Integration.Api.Models.Recommendation> recs = ADApi.GetRecommendationsWithForms();
                        RecommendationIds = recs.Where(r => r.UniversalId.ToString() == config["RecommendationId"]).Select(r => r.Id).ToList();
                    }
                }
            }

            

            // Starting from a null checkpoint means the first poll passes no checkpoint.
            lastActionId = null;
        }

        public void Start()
        {
        }

        /// <summary>
        /// Requests action requests after the checkpoint, filtered by form or by recommendation,
        /// and publishes them. If nothing matches, it still advances the checkpoint.
        /// </summary>
        public void Poll()
        {
            if(FilterType == "Form")
            {
                // Under the Form filter, an unresolved form skips the poll entirely.
                if (FormId == null)
                {
                    return;
                }
            }
            

            List<ActionRequest> actionRequests = new List<ActionRequest>();
            if(FilterType == "Form")
                actionRequests = ADApi.GetActionRequests(recommendationId: null, recommendationIds: RecommendationIds, formId: FormId, ruleIds: null, checkpoint: lastActionId).ToList();
            else
                actionRequests = ADApi.GetActionRequests(recommendationId: RecommendationIds.FirstOrDefault(), recommendationIds: null, formId: null, ruleIds: null, checkpoint: lastActionId).ToList();

            // If the filtered call returns nothing, an unfiltered call with the same checkpoint is
            // made, and only its last Id is stored. Nothing is published, but the next filtered
            // call passes that newer checkpoint.
            if (actionRequests == null || !actionRequests.Any())
            {
                actionRequests = ADApi.GetActionRequests(recommendationId: null, recommendationIds: null, formId: null, ruleIds: null, checkpoint: lastActionId).ToList();

                if (actionRequests != null && actionRequests.Any())
                {
                    lastActionId = actionRequests[actionRequests.Count - 1].Id;
                }
            }
            else
            {
                // Each request becomes one object whose property names match GetOutputAttributes.
                var results = new JArray();

                foreach (ActionRequest actionRequest in actionRequests)
                {
                    JObject requestObject = new JObject();

                    requestObject.Add(new JProperty("RequestId", actionRequest.Id));
                    requestObject.Add(new JProperty("AlertId", actionRequest.AlertId));
                    requestObject.Add(new JProperty("AlertDescription", actionRequest.Alert.Title));
                    requestObject.Add(new JProperty("AlertComments", actionRequest.Alert.Comments));
                    requestObject.Add(new JProperty("ActionRequested", actionRequest.Requested));

                    requestObject.Add(new JProperty("ActionParameters", actionRequest.Parameters));

                    results.Add(requestObject);
                }

                // All requests from this poll go out in a single publish on the "Output" endpoint.
                OnPublish?.Invoke(this, new OnPublishArgs(results, "Output"));

                // The last element's Id becomes the checkpoint, in whatever order the API returned
                // the list.
                lastActionId = actionRequests[actionRequests.Count - 1].Id;
            }

        }

        public void Destroy()
        {
        }

        /// <summary>
        /// The attribute list is the same whatever the endpoint and parameters are. Its names and
        /// types must match the JSON keys Poll writes.
        /// </summary>
        public IEnumerable<XMIoT.Framework.Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            
            var attrWithTypes = new List<XMIoT.Framework.Attribute> {
                    new XMIoT.Framework.Attribute("RequestId",XMIoT.Framework.Settings.Enums.Types.Long)
                    , new XMIoT.Framework.Attribute("AlertId",XMIoT.Framework.Settings.Enums.Types.Long)
                    , new XMIoT.Framework.Attribute("AlertDescription",XMIoT.Framework.Settings.Enums.Types.String)
                    , new XMIoT.Framework.Attribute("AlertComments",XMIoT.Framework.Settings.Enums.Types.String)
                    , new XMIoT.Framework.Attribute("ActionRequested",XMIoT.Framework.Settings.Enums.Types.Boolean)
                    };

            attrWithTypes.Add(new XMIoT.Framework.Attribute("ActionParameters", XMIoT.Framework.Settings.Enums.Types.String));

            return attrWithTypes;
        }

        /// <summary>
        /// Swaps config for the given parameters so the properties read them. Either the direct or
        /// the variable value satisfies each check, whatever UseVariables says. Errors are numbered
        /// in order; for example, a missing URL and key give "Error 1" and "Error 2".
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            int errorNumber = 1;
            List<string> errors = new List<string>();
            config = new Configuration() { Parameters = parameters };
            
            if (string.IsNullOrWhiteSpace(ADUri) && string.IsNullOrWhiteSpace(ADUriVar))
                errors.Add($"Error {errorNumber++}: App Designer URL is not specified.");

            if (string.IsNullOrWhiteSpace(ADKey) && string.IsNullOrWhiteSpace(ADKeyVar))
                errors.Add($"Error {errorNumber++}: App Designer Key is not specified.");

            // The form is read from the parameters being checked.
            if (FilterType == "Form" && string.IsNullOrWhiteSpace(config["FormId"]))
                errors.Add($"Error {errorNumber++}: Recommendation Form is not selected.");

            // An empty array means no errors were found.
            return errors.ToArray();
        }

        #endregion
    }
}
