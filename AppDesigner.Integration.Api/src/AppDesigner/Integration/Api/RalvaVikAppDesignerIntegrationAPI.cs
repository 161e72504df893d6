/*
 * Wraps every app-designer integration operation behind one private helper, SendAsync. That helper
 * builds the URL, query string, headers and JSON body, lets the credentials act on the request,
 * sends it, and turns the answer into a typed HttpOperationResponse. Each public method only names
 * its HTTP verb and operation and lists its arguments as name and value pairs, using nameof so
 * each query key equals the C# parameter name. GET operations carry all arguments in the query.
 * POST operations may also carry a JSON body, but their other arguments still go in the query. The
 * serializer settings are static and shared by every instance and call.
 */
using Microsoft.Rest;
using Microsoft.Rest.Serialization;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Models = AppDesigner.Integration.Api.Models;

namespace AppDesigner.Integration.Api
{
    /// <summary>
    /// REST client of the app-designer integration API. Each operation X goes to
    /// api/integration/X under BaseUri: a GET with its arguments in the query string, or a POST
    /// where it carries a body or changes state.
    /// </summary>
    public class RalvaVikAppDesignerIntegrationAPI : ServiceClient<RalvaVikAppDesignerIntegrationAPI>, IRalvaVikAppDesignerIntegrationAPI
    {
        /// <summary>
        /// Both arguments are required. A null one throws ArgumentNullException at construction
        /// rather than failing on the first call.
        /// </summary>
        public RalvaVikAppDesignerIntegrationAPI(Uri baseUri, ServiceClientCredentials credentials)
        {
            BaseUri = baseUri ?? throw new ArgumentNullException(nameof(baseUri));
            Credentials = credentials ?? throw new ArgumentNullException(nameof(credentials));
        }

        /// <summary>
        /// BaseUri stays writable and is read again each time a request is built, so changing it
        /// redirects later calls. Any path it has is kept in front of api/integration.
        /// </summary>
        public Uri BaseUri { get; set; }

        /// <summary>
        /// Credentials has a private setter and is assigned only in the constructor. SendAsync
        /// hands each request to it after the URL, headers and body are in place.
        /// </summary>
        public ServiceClientCredentials Credentials { get; private set; }

        /// <summary>
        /// These settings apply to request and response bodies only, never to query values, which
        /// SendAsync formats itself. Null properties are left out when writing, and null JSON
        /// values are skipped when reading. DateTime values are converted to UTC in both
        /// directions.
        /// </summary>
        private static readonly JsonSerializerSettings SerializationSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, DateTimeZoneHandling = DateTimeZoneHandling.Utc };

        /// <summary>
        /// Sends one operation and reads its answer as T. Null arguments are left out of the query,
        /// a list repeats its name once per item, and a non-success status throws.
        /// </summary>
        private async Task<HttpOperationResponse<T>> SendAsync<T>(HttpMethod method, string operation, object body, Dictionary<string, List<string>> customHeaders, CancellationToken cancellationToken, params (string Name, object Value)[] arguments)
        {
            // A non-string IEnumerable becomes one pair per item; a string is kept whole because
            // it is also IEnumerable and would otherwise split into characters. Unset nullable
            // arguments box to null and drop out, as do null list items, and an empty list adds
            // nothing. Each value, but not its name, is escaped with EscapeDataString. DateTime
            // uses the round-trip "o" form, bool becomes lowercase true or false instead of True,
            // and everything else uses invariant culture, so 1.5 never becomes 1,5. Example:
            // ruleIds [3, null, 5] and resolved true give ruleIds=3&ruleIds=5&resolved=true.
            var query = string.Join("&", arguments
                .SelectMany(a => a.Value is IEnumerable list && !(a.Value is string) ? list.Cast<object>().Select(v => (a.Name, Value: v)) : new[] { a })
                .Where(a => a.Value != null)
                .Select(a => a.Name + "=" + Uri.EscapeDataString(a.Value is DateTime time ? time.ToString("o") : a.Value is bool flag ? (flag ? "true" : "false") : Convert.ToString(a.Value, CultureInfo.InvariantCulture))));
            // Trimming the trailing slash before adding "/api/integration/" gives a single slash
            // whether or not BaseUri ends in one, and a base path such as /app/ is kept, giving
            // /app/api/integration/GetForms. The question mark is added only when at least one
            // pair survived, so operations with no arguments, or with all of them null, get a bare
            // path.
            var request = new HttpRequestMessage(method, BaseUri.AbsoluteUri.TrimEnd('/') + "/api/integration/" + operation + (query.Length > 0 ? "?" + query : ""));
            // A null customHeaders counts as none. Each header is added without format checks, and
            // the Boolean result of TryAddWithoutValidation is not looked at. A name the
            // request-header collection refuses, such as a content header, is therefore dropped
            // without an error.
            foreach (var header in customHeaders ?? new Dictionary<string, List<string>>())
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            // The serialized text is kept so that a failure can report the exact body that was
            // sent. It stays null for requests without a body.
            string requestContent = null;
            if (body != null)
            {
                // A string body is serialized too, so operations taking a string body send it as a
                // JSON string literal, quoted and escaped, not as raw JSON text. A list of Change
                // objects goes out as a JSON array with its null properties omitted.
                requestContent = SafeJsonConvert.SerializeObject(body, SerializationSettings);
                request.Content = new StringContent(requestContent, Encoding.UTF8, "application/json");
            }
            // The credentials run only after the request is complete, so whatever they add is
            // computed against the final URL, headers and content. Running them earlier would hide
            // later changes from them.
            await Credentials.ProcessHttpRequestAsync(request, cancellationToken).ConfigureAwait(false);

            // HttpClient comes from the ServiceClient base class. The cancellation token reaches
            // the send, but ReadAsStringAsync below takes none, so cancelling while the body is
            // still arriving does not stop that read.
            var response = await HttpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // The body is read before the status check so that both the error path and the success
            // path have the text.
            var responseContent = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                // The exception carries wrappers of the request and the response along with their
                // body texts, so callers can inspect the server's error body. The message names
                // only the operation and the status code.
                throw new HttpOperationException($"Operation {operation} returned an invalid status code '{response.StatusCode}'")
                {
                    Request = new HttpRequestMessageWrapper(request, requestContent),
                    Response = new HttpResponseMessageWrapper(response, responseContent)
                };
            }
            // An empty or whitespace-only answer yields default(T), which is null for every T used
            // in this class, including bool?; otherwise the text is parsed with the shared
            // settings. The result is not passed through any model's Validate method, so a
            // Recommendation without a Name can be returned.
            return new HttpOperationResponse<T>
            {
                Request = request,
                Response = response,
                Body = string.IsNullOrWhiteSpace(responseContent) ? default(T) : SafeJsonConvert.DeserializeObject<T>(responseContent, SerializationSettings)
            };
        }

        /// <summary>
        /// The ids go out as repeated recommendationIds pairs. A null or empty list sends the
        /// request with no query string at all.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.Recommendation>>> GetRecommendationCategoriesWithHttpMessagesAsync(IList<long?> recommendationIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Recommendation>>(HttpMethod.Get, "GetRecommendationCategories", null, customHeaders, cancellationToken, (nameof(recommendationIds), recommendationIds));

        /// <summary>
        /// Four independent filters, each sent only when set; status and version travel as plain
        /// integers.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.Rule>>> GetAllRecommendationsWithHttpMessagesAsync(long? recommendationId = default(long?), IList<long?> ruleIds = default(IList<long?>), int? status = default(int?), long? version = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Rule>>(HttpMethod.Get, "GetAllRecommendations", null, customHeaders, cancellationToken, (nameof(recommendationId), recommendationId), (nameof(ruleIds), ruleIds), (nameof(status), status), (nameof(version), version));

        public Task<HttpOperationResponse<IList<Models.Rule>>> GetRecommendationsWithLikeFieldsWithHttpMessagesAsync(long? ruleId = default(long?), long? recommendationId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Rule>>(HttpMethod.Get, "GetRecommendationsWithLikeFields", null, customHeaders, cancellationToken, (nameof(ruleId), ruleId), (nameof(recommendationId), recommendationId));

        /// <summary>
        /// The query key is streamObjectID with exactly this casing, because nameof copies the
        /// parameter name. Renaming the parameter changes what the server receives.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.Rule>>> GetRecommendationsWithHttpMessagesAsync(long? streamObjectID = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Rule>>(HttpMethod.Get, "GetRecommendations", null, customHeaders, cancellationToken, (nameof(streamObjectID), streamObjectID));

        public Task<HttpOperationResponse<IList<Models.RecommendationVariable>>> GetRecommendationVariablesWithHttpMessagesAsync(long? recommendationId = default(long?), long? recommendationVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationVariable>>(HttpMethod.Get, "GetRecommendationVariables", null, customHeaders, cancellationToken, (nameof(recommendationId), recommendationId), (nameof(recommendationVersion), recommendationVersion));

        /// <summary>
        /// entityId and filter are percent-escaped, so a filter containing spaces or &amp; arrives
        /// as one value instead of breaking the query. resolved is sent as true or false only when
        /// it has a value.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.RecommendationAlert>>> GetRecommendationAlertsWithHttpMessagesAsync(IList<long?> ruleIds = default(IList<long?>), bool? resolved = default(bool?), string entityId = default(string), int? lastXDays = default(int?), string filter = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationAlert>>(HttpMethod.Get, "GetRecommendationAlerts", null, customHeaders, cancellationToken, (nameof(ruleIds), ruleIds), (nameof(resolved), resolved), (nameof(entityId), entityId), (nameof(lastXDays), lastXDays), (nameof(filter), filter));

        public Task<HttpOperationResponse<IList<Models.Field>>> GetFieldsWithHttpMessagesAsync(long? ruleId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Field>>(HttpMethod.Get, "GetFields", null, customHeaders, cancellationToken, (nameof(ruleId), ruleId));

        public Task<HttpOperationResponse<IList<Models.Control>>> GetControlsWithHttpMessagesAsync(long? ruleId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Control>>(HttpMethod.Get, "GetControls", null, customHeaders, cancellationToken, (nameof(ruleId), ruleId));

        public Task<HttpOperationResponse<IList<Models.Control>>> GetFormFieldsWithHttpMessagesAsync(long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Control>>(HttpMethod.Get, "GetFormFields", null, customHeaders, cancellationToken, (nameof(formId), formId), (nameof(formVersion), formVersion));

        /// <summary>
        /// This is a POST whose string body is sent as a JSON string literal, while ruleId and
        /// entityId stay in the query. The answer is read as a TriggerRecommendationAlertResponse.
        /// </summary>
        public Task<HttpOperationResponse<Models.TriggerRecommendationAlertResponse>> TriggerRecommendationAlertWithHttpMessagesAsync(long? ruleId = default(long?), string entityId = default(string), string body = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<Models.TriggerRecommendationAlertResponse>(HttpMethod.Post, "TriggerRecommendationAlert", body, customHeaders, cancellationToken, (nameof(ruleId), ruleId), (nameof(entityId), entityId));

        /// <summary>
        /// The method awaits SendAsync&lt;object&gt; rather than returning its task, because
        /// Task&lt;HttpOperationResponse&lt;object&gt;&gt; does not convert to
        /// Task&lt;HttpOperationResponse&gt;. Awaiting lets the HttpOperationResponse&lt;object&gt;
        /// be returned as its base type. Whatever JSON came back is still deserialized, but is
        /// reachable only through a cast.
        /// </summary>
        public async Task<HttpOperationResponse> UpdateRecommendationAlertWithHttpMessagesAsync(long? alertId = default(long?), string body = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "UpdateRecommendationAlert", body, customHeaders, cancellationToken, (nameof(alertId), alertId));

        public async Task<HttpOperationResponse> UpdateRecommendationAlertFieldsWithHttpMessagesAsync(long? alertId = default(long?), string body = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "UpdateRecommendationAlertFields", body, customHeaders, cancellationToken, (nameof(alertId), alertId));

        /// <summary>
        /// All three arguments, including the free-text comments, go in the query string of a POST
        /// that has no body. The comment text therefore travels escaped in the URL, not in JSON.
        /// </summary>
        public Task<HttpOperationResponse<bool?>> UpdateRecomAlertWithHttpMessagesAsync(long? alertId = default(long?), string comments = default(string), bool? helpful = default(bool?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<bool?>(HttpMethod.Post, "UpdateRecomAlert", null, customHeaders, cancellationToken, (nameof(alertId), alertId), (nameof(comments), comments), (nameof(helpful), helpful));

        public Task<HttpOperationResponse<IDictionary<string, string>>> GetRecommendationAlertValuesWithHttpMessagesAsync(long? alertId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IDictionary<string, string>>(HttpMethod.Get, "GetRecommendationAlertValues", null, customHeaders, cancellationToken, (nameof(alertId), alertId));

        /// <summary>
        /// Both resolve operations return bool?, which is null when the server answers with an
        /// empty body, so callers must tell null apart from false.
        /// </summary>
        public Task<HttpOperationResponse<bool?>> ResolveRecommendationWithHttpMessagesAsync(long? ruleId = default(long?), string entityId = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<bool?>(HttpMethod.Post, "ResolveRecommendation", null, customHeaders, cancellationToken, (nameof(ruleId), ruleId), (nameof(entityId), entityId));

        public Task<HttpOperationResponse<bool?>> ResolveRecommendationAlertWithHttpMessagesAsync(long? alertId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<bool?>(HttpMethod.Post, "ResolveRecommendationAlert", null, customHeaders, cancellationToken, (nameof(alertId), alertId));

        /// <summary>
        /// No arguments are passed, so the params array is empty and the URL ends at the operation
        /// name.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.Recommendation>>> GetRecommendationsWithFormsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Recommendation>>(HttpMethod.Get, "GetRecommendationsWithForms", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<Models.Recommendation>>> GetRecommendationsWithFormIdWithHttpMessagesAsync(long? formId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Recommendation>>(HttpMethod.Get, "GetRecommendationsWithFormId", null, customHeaders, cancellationToken, (nameof(formId), formId));

        public Task<HttpOperationResponse<IList<Models.RecommendationVersion>>> GetRecommendationVersionsWithFormsWithHttpMessagesAsync(long? recId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationVersion>>(HttpMethod.Get, "GetRecommendationVersionsWithForms", null, customHeaders, cancellationToken, (nameof(recId), recId));

        public Task<HttpOperationResponse<IList<Models.Rule>>> GetRulesWithFormsWithHttpMessagesAsync(long? recId = default(long?), long? recVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Rule>>(HttpMethod.Get, "GetRulesWithForms", null, customHeaders, cancellationToken, (nameof(recId), recId), (nameof(recVersion), recVersion));

        public Task<HttpOperationResponse<IList<Models.Rule>>> RulesByFormWithHttpMessagesAsync(long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Rule>>(HttpMethod.Get, "RulesByForm", null, customHeaders, cancellationToken, (nameof(formId), formId), (nameof(formVersion), formVersion));

        public Task<HttpOperationResponse<IList<Models.Form>>> GetFormsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Form>>(HttpMethod.Get, "GetForms", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<Models.FormVersion>>> GetFormVersionsWithHttpMessagesAsync(long? formId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.FormVersion>>(HttpMethod.Get, "GetFormVersions", null, customHeaders, cancellationToken, (nameof(formId), formId));

        /// <summary>
        /// The single and list forms of the same filter are separate arguments, and both are sent
        /// when both are given. For example, recommendationId 4 with recommendationIds [1, 2] gives
        /// recommendationId=4&amp;recommendationIds=1&amp;recommendationIds=2.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.ActionRequest>>> GetActionRequestsWithHttpMessagesAsync(long? recommendationId = default(long?), long? recommendationVersion = default(long?), long? ruleId = default(long?), IList<long?> recommendationIds = default(IList<long?>), long? formId = default(long?), IList<long?> recommendationVersions = default(IList<long?>), IList<long?> ruleIds = default(IList<long?>), long? checkpoint = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.ActionRequest>>(HttpMethod.Get, "GetActionRequests", null, customHeaders, cancellationToken, (nameof(recommendationId), recommendationId), (nameof(recommendationVersion), recommendationVersion), (nameof(ruleId), ruleId), (nameof(recommendationIds), recommendationIds), (nameof(formId), formId), (nameof(recommendationVersions), recommendationVersions), (nameof(ruleIds), ruleIds), (nameof(checkpoint), checkpoint));

        public Task<HttpOperationResponse<IList<Models.Control>>> GetRuleFormControlsWithHttpMessagesAsync(long? ruleId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Control>>(HttpMethod.Get, "GetRuleFormControls", null, customHeaders, cancellationToken, (nameof(ruleId), ruleId));

        public async Task<HttpOperationResponse> CloseActionRequestWithHttpMessagesAsync(long? actionId = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "CloseActionRequest", null, customHeaders, cancellationToken, (nameof(actionId), actionId));

        /// <summary>
        /// The list of Change objects becomes the JSON array body, with null properties omitted by
        /// the shared settings. A null list sends no body and no Content-Type, while an empty list
        /// sends [].
        /// </summary>
        public async Task<HttpOperationResponse> PublishToConnectionWithHttpMessagesAsync(long? connectionId = default(long?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "PublishToConnection", body, customHeaders, cancellationToken, (nameof(connectionId), connectionId), (nameof(entityName), entityName), (nameof(options), options));

        /// <summary>
        /// connectorId and connectorVersion are formatted with invariant culture, so a version of
        /// 2.5 is sent as 2.5 whatever the thread culture.
        /// </summary>
        public async Task<HttpOperationResponse> PublishToConnectorWithHttpMessagesAsync(System.Guid? connectorId = default(System.Guid?), double? connectorVersion = default(double?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "PublishToConnector", body, customHeaders, cancellationToken, (nameof(connectorId), connectorId), (nameof(connectorVersion), connectorVersion), (nameof(entityName), entityName), (nameof(options), options));

        /// <summary>
        /// The two flags and cacheSize are query values next to a string body that is sent as a
        /// JSON string literal. flushCache and cachePerEntity become lowercase true or false.
        /// </summary>
        public async Task<HttpOperationResponse> ReceiveLiveDataWithHttpMessagesAsync(string entityField = default(string), bool? flushCache = default(bool?), int? cacheSize = default(int?), bool? cachePerEntity = default(bool?), string body = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            await SendAsync<object>(HttpMethod.Post, "ReceiveLiveData", body, customHeaders, cancellationToken, (nameof(entityField), entityField), (nameof(flushCache), flushCache), (nameof(cacheSize), cacheSize), (nameof(cachePerEntity), cachePerEntity));

        public Task<HttpOperationResponse<IList<Models.Application>>> GetPublishedApplicationsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Application>>(HttpMethod.Get, "GetPublishedApplications", null, customHeaders, cancellationToken);

        public Task<HttpOperationResponse<IList<Models.Application>>> GetFavouriteApplicationsWithHttpMessagesAsync(Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.Application>>(HttpMethod.Get, "GetFavouriteApplications", null, customHeaders, cancellationToken);

        /// <summary>
        /// groupby defaults to 0, not null, so it is always sent as groupby=0 unless the caller
        /// passes null explicitly.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.IntegrationCountRecommendation>>> GetMetricsWithHttpMessagesAsync(int? groupby = 0, string filter = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.IntegrationCountRecommendation>>(HttpMethod.Get, "GetMetrics", null, customHeaders, cancellationToken, (nameof(groupby), groupby), (nameof(filter), filter));

        /// <summary>
        /// With the defaults the query is groupby=0&amp;numberOfDays=7, in argument order; filter
        /// is added only when given.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.RecommendationMetricsTrendResponse>>> GetMetricsTrendWithHttpMessagesAsync(int? groupby = 0, int? numberOfDays = 7, string filter = default(string), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationMetricsTrendResponse>>(HttpMethod.Get, "GetMetricsTrend", null, customHeaders, cancellationToken, (nameof(groupby), groupby), (nameof(numberOfDays), numberOfDays), (nameof(filter), filter));

        /// <summary>
        /// ruleIds is listed last, so its repeated pairs follow the scalar arguments, as in
        /// groupByEntity=true&amp;periodLength=3&amp;ruleIds=8&amp;ruleIds=9.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.AlertMetrics>>> GetAlertMetricsWithHttpMessagesAsync(bool? groupByEntity = default(bool?), int? periodLength = default(int?), int? numOfPeriods = default(int?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.AlertMetrics>>(HttpMethod.Get, "GetAlertMetrics", null, customHeaders, cancellationToken, (nameof(groupByEntity), groupByEntity), (nameof(periodLength), periodLength), (nameof(numOfPeriods), numOfPeriods), (nameof(preFilter), preFilter), (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        /// <summary>
        /// startTime is formatted with ToString("o") before escaping, not by the UTC serializer
        /// settings, so its Kind decides the suffix. Utc gives a trailing Z, Local gives an offset,
        /// and Unspecified gives none. The answer is read as a list of PeriodAlertMetrics.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.PeriodAlertMetrics>>> GetPeriodAlertMetricsWithHttpMessagesAsync(bool? groupByEntity = default(bool?), int? periodLength = default(int?), System.DateTime? startTime = default(System.DateTime?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.PeriodAlertMetrics>>(HttpMethod.Get, "GetPeriodAlertMetrics", null, customHeaders, cancellationToken, (nameof(groupByEntity), groupByEntity), (nameof(periodLength), periodLength), (nameof(startTime), startTime), (nameof(preFilter), preFilter), (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        /// <summary>
        /// groupByEntity is a bool?, so when set it reaches the server as true or false, and when
        /// null the key is absent rather than false.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.OpenAlerts>>> GetOpenAlertsWithHttpMessagesAsync(bool? groupByEntity = default(bool?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.OpenAlerts>>(HttpMethod.Get, "GetOpenAlerts", null, customHeaders, cancellationToken, (nameof(groupByEntity), groupByEntity), (nameof(preFilter), preFilter), (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        /// <summary>
        /// There is no groupByEntity here, unlike GetOpenAlerts, so the two filters and the rule
        /// ids are the only query values.
        /// </summary>
        public Task<HttpOperationResponse<IList<Models.OpenAlertsAggregate>>> GetOpenAlertsAggregateWithHttpMessagesAsync(string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.OpenAlertsAggregate>>(HttpMethod.Get, "GetOpenAlertsAggregate", null, customHeaders, cancellationToken, (nameof(preFilter), preFilter), (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        public Task<HttpOperationResponse<IList<Models.RecommendationAlert>>> RecommendationAlertsWithHttpMessagesAsync(string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationAlert>>(HttpMethod.Get, "RecommendationAlerts", null, customHeaders, cancellationToken, (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        public Task<HttpOperationResponse<IList<Models.RecommendationAlertWithData>>> RecommendationAlertsWithDataWithHttpMessagesAsync(string filter = default(string), IList<long?> ruleIds = default(IList<long?>), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<Models.RecommendationAlertWithData>>(HttpMethod.Get, "RecommendationAlertsWithData", null, customHeaders, cancellationToken, (nameof(filter), filter), (nameof(ruleIds), ruleIds));

        /// <summary>
        /// Each row is read into a string-to-object dictionary, so values are not bound to model
        /// classes. Nested JSON objects and arrays come back as Json.NET tokens.
        /// </summary>
        public Task<HttpOperationResponse<IList<IDictionary<string, object>>>> RecommendationsWithFormValuesWithHttpMessagesAsync(IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<IDictionary<string, object>>>(HttpMethod.Get, "RecommendationsWithFormValues", null, customHeaders, cancellationToken, (nameof(ruleIds), ruleIds), (nameof(filter), filter), (nameof(formId), formId), (nameof(formVersion), formVersion));

        public Task<HttpOperationResponse<IList<IDictionary<string, object>>>> RecommendationsWithFormValuesAndTimesWithHttpMessagesAsync(IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<IDictionary<string, object>>>(HttpMethod.Get, "RecommendationsWithFormValuesAndTimes", null, customHeaders, cancellationToken, (nameof(ruleIds), ruleIds), (nameof(filter), filter), (nameof(formId), formId), (nameof(formVersion), formVersion));

        /// <summary>
        /// fields is a list of strings and so is expanded like the id lists: fields [a, b] gives
        /// fields=a&amp;fields=b, with each item escaped on its own.
        /// </summary>
        public Task<HttpOperationResponse<IList<IDictionary<string, object>>>> AlertTimeMetricsWithHttpMessagesAsync(IList<long?> ruleIds = default(IList<long?>), IList<string> fields = default(IList<string>), int? periodLength = default(int?), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<IDictionary<string, object>>>(HttpMethod.Get, "AlertTimeMetrics", null, customHeaders, cancellationToken, (nameof(ruleIds), ruleIds), (nameof(fields), fields), (nameof(periodLength), periodLength), (nameof(filter), filter), (nameof(formId), formId), (nameof(formVersion), formVersion));

        /// <summary>
        /// This follows the same pattern, with groupByFields repeated once per item.
        /// closedAfterDays and both filters are sent only when set.
        /// </summary>
        public Task<HttpOperationResponse<IList<IDictionary<string, object>>>> AggregateAlertsCountWithHttpMessagesAsync(IList<long?> ruleIds = default(IList<long?>), IList<string> groupByFields = default(IList<string>), int? closedAfterDays = default(int?), string preFilter = default(string), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), Dictionary<string, List<string>> customHeaders = null, CancellationToken cancellationToken = default(CancellationToken)) =>
            SendAsync<IList<IDictionary<string, object>>>(HttpMethod.Get, "AggregateAlertsCount", null, customHeaders, cancellationToken, (nameof(ruleIds), ruleIds), (nameof(groupByFields), groupByFields), (nameof(closedAfterDays), closedAfterDays), (nameof(preFilter), preFilter), (nameof(filter), filter), (nameof(formId), formId), (nameof(formVersion), formVersion));
    }
}
