using Microsoft.Rest;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Models = AppDesigner.Integration.Api.Models;

namespace AppDesigner.Integration.Api
{
    /// <summary>
    /// Extension methods for RalvaVikAppDesignerIntegrationAPI.
    /// </summary>
    public static class RalvaVikAppDesignerIntegrationAPIExtensions
    {
        /// <summary>
            /// This method will return the full recommendation categories from Application
            /// Designer
            /// </summary>
            /// <remarks>
            /// Returns a list of all categories with its indicators
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationIds'>
            /// </param>
        public static IList<Models.Recommendation> GetRecommendationCategories(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> recommendationIds = default(IList<long?>))
        {
            // GetAwaiter().GetResult() blocks the calling thread until the request finishes. It
            // rethrows the original exception rather than wrapping it in an AggregateException, so
            // callers catch the same exception types as with the Async form. There is no
            // cancellation token here, so the request cannot be cancelled from this overload.
            return operations.GetRecommendationCategoriesAsync(recommendationIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return the full recommendation categories from Application
            /// Designer
            /// </summary>
            /// <remarks>
            /// Returns a list of all categories with its indicators
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationIds'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Recommendation>> GetRecommendationCategoriesAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> recommendationIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ConfigureAwait(false) lets the continuation run on any pool thread instead of the
            // caller's synchronization context. The blocking wrappers depend on this: they wait on
            // this task while holding that context, so resuming on it could deadlock.
            using (var _result = await operations.GetRecommendationCategoriesWithHttpMessagesAsync(recommendationIds, null, cancellationToken).ConfigureAwait(false))
            {
                // The body is already deserialized when the awaited call returns, so it can be
                // returned from inside the using block. Disposing the response releases the HTTP
                // request and response messages, not the returned list.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='status'>
            /// </param>
            /// <param name='version'>
            /// </param>
        public static IList<Models.Rule> GetAllRecommendations(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), IList<long?> ruleIds = default(IList<long?>), int? status = default(int?), long? version = default(long?))
        {
            // Blocks until the call completes. The four filters are passed in the same order as
            // the async method declares them, so reordering parameters in one signature means
            // updating the other.
            return operations.GetAllRecommendationsAsync(recommendationId, ruleIds, status, version).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='status'>
            /// </param>
            /// <param name='version'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Rule>> GetAllRecommendationsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), IList<long?> ruleIds = default(IList<long?>), int? status = default(int?), long? version = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The null argument is the custom-headers dictionary, so this wrapper never adds
            // headers. Callers that need extra headers must call the WithHttpMessages method
            // directly and dispose its response themselves.
            using (var _result = await operations.GetAllRecommendationsWithHttpMessagesAsync(recommendationId, ruleIds, status, version, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns Body as it stands. Null arguments are passed through unchanged, and no
                // check is made here for a null or empty body.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
        public static IList<Models.Rule> GetRecommendationsWithLikeFields(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), long? recommendationId = default(long?))
        {
            // Blocking form of GetRecommendationsWithLikeFieldsAsync. Both filters default to null
            // and are forwarded unchanged.
            return operations.GetRecommendationsWithLikeFieldsAsync(ruleId, recommendationId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Rule>> GetRecommendationsWithLikeFieldsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), long? recommendationId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ruleId comes before recommendationId here, the reverse of several other methods, so
            // positional callers must keep that order.
            using (var _result = await operations.GetRecommendationsWithLikeFieldsWithHttpMessagesAsync(ruleId, recommendationId, null, cancellationToken).ConfigureAwait(false))
            {
                // The response is disposed as soon as this returns, so only the deserialized body
                // outlives the call.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return the recommendations that satisfy all the conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='streamObjectID'>
            /// </param>
        public static IList<Models.Rule> GetRecommendations(this IRalvaVikAppDesignerIntegrationAPI operations, long? streamObjectID = default(long?))
        {
            // A null streamObjectID is forwarded as null. This wrapper gives no meaning to an
            // absent value.
            return operations.GetRecommendationsAsync(streamObjectID).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return the recommendations that satisfy all the conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='streamObjectID'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Rule>> GetRecommendationsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? streamObjectID = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The null argument means no custom headers. Cancellation flows only through
            // cancellationToken.
            using (var _result = await operations.GetRecommendationsWithHttpMessagesAsync(streamObjectID, null, cancellationToken).ConfigureAwait(false))
            {
                // Body may be null if the service returned no content. This wrapper neither
                // substitutes an empty list nor throws.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendation variables that satisfy all the
            /// conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='recommendationVersion'>
            /// </param>
        public static IList<Models.RecommendationVariable> GetRecommendationVariables(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), long? recommendationVersion = default(long?))
        {
            // Blocks the caller. recommendationId and recommendationVersion are forwarded in that
            // order.
            return operations.GetRecommendationVariablesAsync(recommendationId, recommendationVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendation variables that satisfy all the
            /// conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='recommendationVersion'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationVariable>> GetRecommendationVariablesAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), long? recommendationVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The ID comes before the version, matching the blocking overload above.
            using (var _result = await operations.GetRecommendationVariablesWithHttpMessagesAsync(recommendationId, recommendationVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Only the deserialized list leaves this method. The HTTP response is disposed by
                // the using block.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all the recommendation alerts that satisfy all the
            /// conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendation alerts
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='resolved'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
            /// <param name='lastXDays'>
            /// </param>
            /// <param name='filter'>
            /// </param>
        public static IList<Models.RecommendationAlert> GetRecommendationAlerts(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), bool? resolved = default(bool?), string entityId = default(string), int? lastXDays = default(int?), string filter = default(string))
        {
            // Forwards all five filters unchanged. The sync overload offers no cancellation.
            return operations.GetRecommendationAlertsAsync(ruleIds, resolved, entityId, lastXDays, filter).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all the recommendation alerts that satisfy all the
            /// conditions.
            /// </summary>
            /// <remarks>
            /// Returns a list of recommendation alerts
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='resolved'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
            /// <param name='lastXDays'>
            /// </param>
            /// <param name='filter'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationAlert>> GetRecommendationAlertsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), bool? resolved = default(bool?), string entityId = default(string), int? lastXDays = default(int?), string filter = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The argument order is ruleIds, resolved, entityId, lastXDays, filter, then headers
            // (null), then token. Adding a parameter means keeping the null headers slot just
            // before the token.
            using (var _result = await operations.GetRecommendationAlertsWithHttpMessagesAsync(ruleIds, resolved, entityId, lastXDays, filter, null, cancellationToken).ConfigureAwait(false))
            {
                // The list is returned as deserialized. An empty result and a null body are not
                // told apart here.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all fields of the stream object for a specific
            /// recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of fields for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
        public static IList<Models.Field> GetFields(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?))
        {
            // Blocking call for the fields of a single rule.
            return operations.GetFieldsAsync(ruleId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all fields of the stream object for a specific
            /// recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of fields for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Field>> GetFieldsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // No headers are added. The token is the only way to abort the request.
            using (var _result = await operations.GetFieldsWithHttpMessagesAsync(ruleId, null, cancellationToken).ConfigureAwait(false))
            {
                // The body is returned after deserialization, and disposal follows when the using
                // block exits.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
        public static IList<Models.Control> GetControls(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?))
        {
            // Blocking call. The result type is the same Control model that GetFormFields and
            // GetRuleFormControls return.
            return operations.GetControlsAsync(ruleId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Control>> GetControlsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same shape as the other single-ID lookups. A null ruleId is not rejected here.
            using (var _result = await operations.GetControlsWithHttpMessagesAsync(ruleId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the deserialized controls. The response is disposed on exit.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given form
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='formVersion'>
            /// </param>
        public static IList<Models.Control> GetFormFields(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), long? formVersion = default(long?))
        {
            // Blocks on the async form. formId and formVersion are both optional and default to
            // null.
            return operations.GetFormFieldsAsync(formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given form
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='formVersion'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Control>> GetFormFieldsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // formId comes before formVersion. Swapping them would compile without error, because
            // both are long?.
            using (var _result = await operations.GetFormFieldsWithHttpMessagesAsync(formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Control is the element type even though the method is named for fields.
                return _result.Body;
            }
        }

        /// <summary>
            /// Trigger (create) a recommendation alert on target entityId.
            /// </summary>
            /// <remarks>
            /// Trigger a recommendation on target entityI
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
            /// <param name='body'>
            /// </param>
        public static Models.TriggerRecommendationAlertResponse TriggerRecommendationAlert(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), string entityId = default(string), string body = default(string))
        {
            // Blocks until the alert is created. Exceptions from the request surface unwrapped.
            return operations.TriggerRecommendationAlertAsync(ruleId, entityId, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Trigger (create) a recommendation alert on target entityId.
            /// </summary>
            /// <remarks>
            /// Trigger a recommendation on target entityI
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<Models.TriggerRecommendationAlertResponse> TriggerRecommendationAlertAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), string entityId = default(string), string body = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            // body is a string and is passed through as is. Any serialization of its contents is
            // the caller's job, not this wrapper's.
            using (var _result = await operations.TriggerRecommendationAlertWithHttpMessagesAsync(ruleId, entityId, body, null, cancellationToken).ConfigureAwait(false))
            {
                // The returned response object is the deserialized body. The HTTP response itself
                // is disposed here.
                return _result.Body;
            }
        }

        /// <summary>
            /// This operation is deprecated. Please use updateRecommendationAldertFields
            /// API.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='body'>
            /// </param>
        [System.Obsolete("This operation is deprecated. Please do not use it any longer.")]
        public static void UpdateRecommendationAlert(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string body = default(string))
        {
            // The Obsolete attribute produces a compiler warning at every call site. Callers in
            // this file that use it would need the same attribute or a suppression.
            operations.UpdateRecommendationAlertAsync(alertId, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This operation is deprecated. Please use updateRecommendationAldertFields
            /// API.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        [System.Obsolete("This operation is deprecated. Please do not use it any longer.")]
        public static async Task UpdateRecommendationAlertAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string body = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.UpdateRecommendationAlertWithHttpMessagesAsync(alertId, body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// Update (replace) selected fields of a recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='body'>
            /// </param>
        public static void UpdateRecommendationAlertFields(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string body = default(string))
        {
            // Blocking call with no return value. A failed request still throws, because GetResult
            // rethrows.
            operations.UpdateRecommendationAlertFieldsAsync(alertId, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Update (replace) selected fields of a recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task UpdateRecommendationAlertFieldsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string body = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.UpdateRecommendationAlertFieldsWithHttpMessagesAsync(alertId, body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// Feedback method for recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='comments'>
            /// </param>
            /// <param name='helpful'>
            /// </param>
        public static bool? UpdateRecomAlert(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string comments = default(string), bool? helpful = default(bool?))
        {
            // Returns bool?, so a null body is passed back as null rather than false.
            return operations.UpdateRecomAlertAsync(alertId, comments, helpful).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Feedback method for recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='comments'>
            /// </param>
            /// <param name='helpful'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<bool?> UpdateRecomAlertAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), string comments = default(string), bool? helpful = default(bool?), CancellationToken cancellationToken = default(CancellationToken))
        {
            using (var _result = await operations.UpdateRecomAlertWithHttpMessagesAsync(alertId, comments, helpful, null, cancellationToken).ConfigureAwait(false))
            {
                // The nullable bool is handed back untouched. Callers must treat null as distinct
                // from false.
                return _result.Body;
            }
        }

        /// <summary>
            /// Get variable values for recommendation alert
            /// </summary>
            /// <remarks>
            /// Returns a list of key value pairs of field/values related to the alert
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
        public static IDictionary<string, string> GetRecommendationAlertValues(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?))
        {
            // Blocking call for the alert's key/value pairs.
            return operations.GetRecommendationAlertValuesAsync(alertId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Get variable values for recommendation alert
            /// </summary>
            /// <remarks>
            /// Returns a list of key value pairs of field/values related to the alert
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IDictionary<string, string>> GetRecommendationAlertValuesAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // No headers are added. The token cancels the request.
            using (var _result = await operations.GetRecommendationAlertValuesWithHttpMessagesAsync(alertId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the dictionary as deserialized. Duplicate keys would fail during
                // deserialization, not here.
                return _result.Body;
            }
        }

        /// <summary>
            /// Resolve a recommendation
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
        public static bool? ResolveRecommendation(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), string entityId = default(string))
        {
            // Returns bool?. Null is not turned into false.
            return operations.ResolveRecommendationAsync(ruleId, entityId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Resolve a recommendation
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='entityId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<bool?> ResolveRecommendationAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), string entityId = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ruleId is a long? and entityId a string. Both are forwarded unchanged.
            using (var _result = await operations.ResolveRecommendationWithHttpMessagesAsync(ruleId, entityId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returned as the nullable result from the service.
                return _result.Body;
            }
        }

        /// <summary>
            /// Resolve a recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
        public static bool? ResolveRecommendationAlert(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?))
        {
            // Blocking form that resolves by alertId alone.
            return operations.ResolveRecommendationAlertAsync(alertId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Resolve a recommendation alert
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='alertId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<bool?> ResolveRecommendationAlertAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? alertId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same pattern: no headers, and the caller's token is passed through.
            using (var _result = await operations.ResolveRecommendationAlertWithHttpMessagesAsync(alertId, null, cancellationToken).ConfigureAwait(false))
            {
                // The nullable bool is returned as received.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
        public static IList<Models.Recommendation> GetRecommendationsWithForms(this IRalvaVikAppDesignerIntegrationAPI operations)
        {
            // Takes no arguments apart from the client, so the only difference between overloads
            // is the token.
            return operations.GetRecommendationsWithFormsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendations from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Recommendation>> GetRecommendationsWithFormsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Both arguments are fixed: null headers and the caller's token.
            using (var _result = await operations.GetRecommendationsWithFormsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                // Returned after deserialization. The response is disposed on exit.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendations from the system for a specific form.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
        public static IList<Models.Recommendation> GetRecommendationsWithFormId(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?))
        {
            // Blocking call, filtered by formId.
            return operations.GetRecommendationsWithFormIdAsync(formId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendations from the system for a specific form.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Recommendation>> GetRecommendationsWithFormIdAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null formId is forwarded, not rejected.
            using (var _result = await operations.GetRecommendationsWithFormIdWithHttpMessagesAsync(formId, null, cancellationToken).ConfigureAwait(false))
            {
                // Only the body is kept.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all recommendations versions that having forms in the
            /// system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recId'>
            /// </param>
        public static IList<Models.RecommendationVersion> GetRecommendationVersionsWithForms(this IRalvaVikAppDesignerIntegrationAPI operations, long? recId = default(long?))
        {
            // Blocking call keyed by recId.
            return operations.GetRecommendationVersionsWithFormsAsync(recId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all recommendations versions that having forms in the
            /// system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all recommendations
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationVersion>> GetRecommendationVersionsWithFormsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? recId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // recId is forwarded unchanged with no headers.
            using (var _result = await operations.GetRecommendationVersionsWithFormsWithHttpMessagesAsync(recId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the version list as deserialized.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all Rules from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all rules
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recId'>
            /// </param>
            /// <param name='recVersion'>
            /// </param>
        public static IList<Models.Rule> GetRulesWithForms(this IRalvaVikAppDesignerIntegrationAPI operations, long? recId = default(long?), long? recVersion = default(long?))
        {
            // recId comes before recVersion. Both are long?, so a swap would not be caught at
            // compile time.
            return operations.GetRulesWithFormsAsync(recId, recVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all Rules from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all rules
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recId'>
            /// </param>
            /// <param name='recVersion'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Rule>> GetRulesWithFormsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? recId = default(long?), long? recVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passed in the declared order, then null headers, then the token.
            using (var _result = await operations.GetRulesWithFormsWithHttpMessagesAsync(recId, recVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // The body outlives the disposed response.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all rules belonging to a specific form.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='formVersion'>
            /// </param>
        public static IList<Models.Rule> RulesByForm(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), long? formVersion = default(long?))
        {
            // Blocking call keyed by form ID and version.
            return operations.RulesByFormAsync(formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all rules belonging to a specific form.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='formVersion'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Rule>> RulesByFormAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // formId comes before formVersion, as in GetFormFields.
            using (var _result = await operations.RulesByFormWithHttpMessagesAsync(formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the deserialized rules.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all forms in the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all forms in the system.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
        public static IList<Models.Form> GetForms(this IRalvaVikAppDesignerIntegrationAPI operations)
        {
            // Blocking call with no filters.
            return operations.GetFormsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all forms in the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all forms in the system.
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Form>> GetFormsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the token varies between calls.
            using (var _result = await operations.GetFormsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                // Returned after deserialization.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all form versions and its form names from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all form versions
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
        public static IList<Models.FormVersion> GetFormVersions(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?))
        {
            // Blocking call keyed by formId.
            return operations.GetFormVersionsAsync(formId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all form versions and its form names from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all form versions
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.FormVersion>> GetFormVersionsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? formId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // A null formId is forwarded as is.
            using (var _result = await operations.GetFormVersionsWithHttpMessagesAsync(formId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the version list.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all actions from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all actions
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='recommendationVersion'>
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='recommendationIds'>
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='recommendationVersions'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='checkpoint'>
            /// </param>
        public static IList<Models.ActionRequest> GetActionRequests(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), long? recommendationVersion = default(long?), long? ruleId = default(long?), IList<long?> recommendationIds = default(IList<long?>), long? formId = default(long?), IList<long?> recommendationVersions = default(IList<long?>), IList<long?> ruleIds = default(IList<long?>), long? checkpoint = default(long?))
        {
            // Eight optional filters are forwarded positionally. Several share the type long? or
            // IList<long?>, so reordering them would compile silently and send the wrong values.
            return operations.GetActionRequestsAsync(recommendationId, recommendationVersion, ruleId, recommendationIds, formId, recommendationVersions, ruleIds, checkpoint).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all actions from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all actions
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='recommendationId'>
            /// </param>
            /// <param name='recommendationVersion'>
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='recommendationIds'>
            /// </param>
            /// <param name='formId'>
            /// </param>
            /// <param name='recommendationVersions'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='checkpoint'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.ActionRequest>> GetActionRequestsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? recommendationId = default(long?), long? recommendationVersion = default(long?), long? ruleId = default(long?), IList<long?> recommendationIds = default(IList<long?>), long? formId = default(long?), IList<long?> recommendationVersions = default(IList<long?>), IList<long?> ruleIds = default(IList<long?>), long? checkpoint = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The order is recommendationId, recommendationVersion, ruleId, recommendationIds,
            // formId, recommendationVersions, ruleIds, checkpoint. The null headers and the token
            // follow.
            using (var _result = await operations.GetActionRequestsWithHttpMessagesAsync(recommendationId, recommendationVersion, ruleId, recommendationIds, formId, recommendationVersions, ruleIds, checkpoint, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the action requests as deserialized.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
        public static IList<Models.Control> GetRuleFormControls(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?))
        {
            // Blocking call. Same shape and result type as GetControls.
            return operations.GetRuleFormControlsAsync(ruleId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns all controls of the form for a specific recommendation from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of controls for the given recommendation
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Control>> GetRuleFormControlsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? ruleId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // No headers are added. The token is passed through.
            using (var _result = await operations.GetRuleFormControlsWithHttpMessagesAsync(ruleId, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the deserialized controls.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method is for closing the action request by the automation task
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='actionId'>
            /// </param>
        public static void CloseActionRequest(this IRalvaVikAppDesignerIntegrationAPI operations, long? actionId = default(long?))
        {
            // Blocking call with no result. A request failure surfaces as the original exception.
            operations.CloseActionRequestAsync(actionId).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method is for closing the action request by the automation task
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='actionId'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task CloseActionRequestAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? actionId = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.CloseActionRequestWithHttpMessagesAsync(actionId, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// Publish streaming data to old Stream Processing that this API is connected to.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='connectionId'>
            /// </param>
            /// <param name='entityName'>
            /// </param>
            /// <param name='options'>
            /// </param>
            /// <param name='body'>
            /// </param>
        public static void PublishToConnection(this IRalvaVikAppDesignerIntegrationAPI operations, long? connectionId = default(long?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>))
        {
            // Blocks until publishing completes. body is a list of Change models forwarded without
            // copying or validation here.
            operations.PublishToConnectionAsync(connectionId, entityName, options, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Publish streaming data to old Stream Processing that this API is connected to.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='connectionId'>
            /// </param>
            /// <param name='entityName'>
            /// </param>
            /// <param name='options'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task PublishToConnectionAsync(this IRalvaVikAppDesignerIntegrationAPI operations, long? connectionId = default(long?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.PublishToConnectionWithHttpMessagesAsync(connectionId, entityName, options, body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// Publish streaming data to old Stream Processing that this API is connected to.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='connectorId'>
            /// </param>
            /// <param name='connectorVersion'>
            /// </param>
            /// <param name='entityName'>
            /// </param>
            /// <param name='options'>
            /// </param>
            /// <param name='body'>
            /// </param>
        public static void PublishToConnector(this IRalvaVikAppDesignerIntegrationAPI operations, System.Guid? connectorId = default(System.Guid?), double? connectorVersion = default(double?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>))
        {
            // connectorId is a Guid? and connectorVersion a double?. Both are forwarded unchanged
            // to the async form.
            operations.PublishToConnectorAsync(connectorId, connectorVersion, entityName, options, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Publish streaming data to old Stream Processing that this API is connected to.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='connectorId'>
            /// </param>
            /// <param name='connectorVersion'>
            /// </param>
            /// <param name='entityName'>
            /// </param>
            /// <param name='options'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task PublishToConnectorAsync(this IRalvaVikAppDesignerIntegrationAPI operations, System.Guid? connectorId = default(System.Guid?), double? connectorVersion = default(double?), string entityName = default(string), string options = default(string), IList<Models.Change> body = default(IList<Models.Change>), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.PublishToConnectorWithHttpMessagesAsync(connectorId, connectorVersion, entityName, options, body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// Receive live data from multiple connections and connectors and save it in
            /// cache. Then works with the latest version of the objects in context of
            /// specified filters.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='entityField'>
            /// </param>
            /// <param name='flushCache'>
            /// </param>
            /// <param name='cacheSize'>
            /// </param>
            /// <param name='cachePerEntity'>
            /// </param>
            /// <param name='body'>
            /// </param>
        public static void ReceiveLiveData(this IRalvaVikAppDesignerIntegrationAPI operations, string entityField = default(string), bool? flushCache = default(bool?), int? cacheSize = default(int?), bool? cachePerEntity = default(bool?), string body = default(string))
        {
            // Blocks until the call completes. flushCache, cacheSize and cachePerEntity are passed
            // through without range checks, so a zero or negative cacheSize is not rejected here.
            operations.ReceiveLiveDataAsync(entityField, flushCache, cacheSize, cachePerEntity, body).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Receive live data from multiple connections and connectors and save it in
            /// cache. Then works with the latest version of the objects in context of
            /// specified filters.
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='entityField'>
            /// </param>
            /// <param name='flushCache'>
            /// </param>
            /// <param name='cacheSize'>
            /// </param>
            /// <param name='cachePerEntity'>
            /// </param>
            /// <param name='body'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task ReceiveLiveDataAsync(this IRalvaVikAppDesignerIntegrationAPI operations, string entityField = default(string), bool? flushCache = default(bool?), int? cacheSize = default(int?), bool? cachePerEntity = default(bool?), string body = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            (await operations.ReceiveLiveDataWithHttpMessagesAsync(entityField, flushCache, cacheSize, cachePerEntity, body, null, cancellationToken).ConfigureAwait(false)).Dispose();
        }

        /// <summary>
            /// This method will return all published Applications from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all applications
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
        public static IList<Models.Application> GetPublishedApplications(this IRalvaVikAppDesignerIntegrationAPI operations)
        {
            // Blocking call with no filters.
            return operations.GetPublishedApplicationsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all published Applications from the system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all applications
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Application>> GetPublishedApplicationsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the token varies.
            using (var _result = await operations.GetPublishedApplicationsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the application list.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all published & favourite Applications from the
            /// system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all applications
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
        public static IList<Models.Application> GetFavouriteApplications(this IRalvaVikAppDesignerIntegrationAPI operations)
        {
            // Blocking call with no filters.
            return operations.GetFavouriteApplicationsAsync().GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all published & favourite Applications from the
            /// system.
            /// </summary>
            /// <remarks>
            /// Returns a list of all applications
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.Application>> GetFavouriteApplicationsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, CancellationToken cancellationToken = default(CancellationToken))
        {
            // Only the token varies.
            using (var _result = await operations.GetFavouriteApplicationsWithHttpMessagesAsync(null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the application list as deserialized.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns the count of recognized recommendations for API Connection and API
            /// Connector. Select how that data should be grouped together with Groupby filter
            /// and specify Filter to select
            /// 
            /// Group By options:
            /// 
            /// 
            /// 'Day' - groups by day
            /// 'Month' - groups by month
            /// 
            /// Filter paramater options:
            /// 
            /// 
            /// 'contype:API*' - all API connections
            /// 'clsartid:MyAppName' - API Connection of MyAppName
            /// 'clsartid:MyAppName*' - All API Connections of MyAppName*
            /// 'tag:Application' - all connectors tagged as Application
            /// 'identifier:Customer1' all connectors relating to the same alarm as Customer1
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupby'>
            /// None = 0, EntityID = 1, Custom = 2
            /// </param>
            /// <param name='filter'>
            /// </param>
        public static IList<Models.IntegrationCountRecommendation> GetMetrics(this IRalvaVikAppDesignerIntegrationAPI operations, int? groupby = 0, string filter = default(string))
        {
            // groupby defaults to 0 rather than null, so omitting it sends 0 instead of leaving
            // the value out. Per the parameter docs, 0 is None.
            return operations.GetMetricsAsync(groupby, filter).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns the count of recognized recommendations for API Connection and API
            /// Connector. Select how that data should be grouped together with Groupby filter
            /// and specify Filter to select
            /// 
            /// Group By options:
            /// 
            /// 
            /// 'Day' - groups by day
            /// 'Month' - groups by month
            /// 
            /// Filter paramater options:
            /// 
            /// 
            /// 'contype:API*' - all API connections
            /// 'clsartid:MyAppName' - API Connection of MyAppName
            /// 'clsartid:MyAppName*' - All API Connections of MyAppName*
            /// 'tag:Application' - all connectors tagged as Application
            /// 'identifier:Customer1' all connectors relating to the same alarm as Customer1
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupby'>
            /// None = 0, EntityID = 1, Custom = 2
            /// </param>
            /// <param name='filter'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.IntegrationCountRecommendation>> GetMetricsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, int? groupby = 0, string filter = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            // groupby and filter are forwarded unchanged. The default of 0 comes from the
            // signature, not from this call.
            using (var _result = await operations.GetMetricsWithHttpMessagesAsync(groupby, filter, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the count records.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns the count of recognized recommendations for API Connection and API
            /// Connector. Select how that data should be grouped together with Groupby filter
            /// and specify Filter to select
            ///
            /// Group By options:
            ///
            ///
            /// 'Day' - groups by day
            /// 'Month' - groups by month
            ///
            /// Filter paramater options:
            ///
            ///
            /// 'contype:API*' - allAPI
            /// 'entitynameAPIConnection
            /// 'entitynameMyAppName' -
            /// API Connection of MyAppName
            /// 'entitynameMyAppName*' - All API
            /// Connections of MyAppName*
            /// 'tag:Application' - all Connectors tagged as
            /// Application
            /// 'tag:Application*' - all Connectors tagged with name begining with
            /// Application
            /// 'identifier:Customer1' all Connectors relating to the
            /// same alarm as Customer1
            /// 'endtimenow-1d,now' all alarms for the last 24 h
            /// 'endtimenow-1w/w,now-1w/w'
            /// all alarms for the last week
            /// 'endtimenow-1w/d,now-1w/d' this week
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupby'>
            /// None = 0, EntityID = 1, Custom = 2
            /// </param>
            /// <param name='numberOfDays'>
            /// Days to query for
            /// </param>
            /// <param name='filter'>
            /// Filter
            /// </param>
        public static IList<Models.RecommendationMetricsTrendResponse> GetMetricsTrend(this IRalvaVikAppDesignerIntegrationAPI operations, int? groupby = 0, int? numberOfDays = 7, string filter = default(string))
        {
            // groupby defaults to 0 and numberOfDays to 7. Those values are sent when the caller
            // omits them, and an explicit null overrides them.
            return operations.GetMetricsTrendAsync(groupby, numberOfDays, filter).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns the count of recognized recommendations for API Connection and API
            /// Connector. Select how that data should be grouped together with Groupby filter
            ///
            /// Group By options:
            ///
            ///
            /// 'Day' - groups by day
            /// 'Month' - groups by month
            ///
            /// Filter paramater options:
            ///
            ///
            /// 'contype:API*' - allAPI
            /// 'entitynameAPIConnection
            /// 'entitynameMyAppName' -
            /// API Connection of MyAppName
            /// 'entitynameMyAppName*' - All API
            /// Connections of MyAppName*
            /// 'tag:Application' - all Connectors tagged as
            /// Application
            /// 'tag:Application*' - all Connectors tagged with name begining with
            /// Application
            /// 'identifier:Customer1' all Connectors relating to the
            /// same alarm as Customer1
            /// 'endtimenow-1d,now' all alarms for the last 24 h
            /// 'endtimenow-1w/w,now-1w/w'
            /// all alarms for the last week
            /// 'endtimenow-1w/d,now-1w/d' this week
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupby'>
            /// None = 0, EntityID = 1, Custom = 2
            /// </param>
            /// <param name='numberOfDays'>
            /// Days to query for
            /// </param>
            /// <param name='filter'>
            /// Filter
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationMetricsTrendResponse>> GetMetricsTrendAsync(this IRalvaVikAppDesignerIntegrationAPI operations, int? groupby = 0, int? numberOfDays = 7, string filter = default(string), CancellationToken cancellationToken = default(CancellationToken))
        {
            // numberOfDays is forwarded without bounds checking, so a zero or negative value
            // reaches the request as is.
            using (var _result = await operations.GetMetricsTrendWithHttpMessagesAsync(groupby, numberOfDays, filter, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the trend records as deserialized.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns alert count matrics based on query parameters
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='periodLength'>
            /// Number of metrics periods per day
            /// </param>
            /// <param name='numOfPeriods'>
            /// Number of periods back query should be
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
        public static IList<Models.AlertMetrics> GetAlertMetrics(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), int? periodLength = default(int?), int? numOfPeriods = default(int?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // Six optional filters are forwarded positionally. preFilter and filter are both
            // strings, so swapping them would compile.
            return operations.GetAlertMetricsAsync(groupByEntity, periodLength, numOfPeriods, preFilter, filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns alert count matrics based on query parameters
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='periodLength'>
            /// Number of metrics periods per day
            /// </param>
            /// <param name='numOfPeriods'>
            /// Number of periods back query should be
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.AlertMetrics>> GetAlertMetricsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), int? periodLength = default(int?), int? numOfPeriods = default(int?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The order is groupByEntity, periodLength, numOfPeriods, preFilter, filter, ruleIds,
            // then null headers and the token.
            using (var _result = await operations.GetAlertMetricsWithHttpMessagesAsync(groupByEntity, periodLength, numOfPeriods, preFilter, filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the metrics list.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns alert count metrics by periods based on startime and period length
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='periodLength'>
            /// Minutes of period
            /// </param>
            /// <param name='startTime'>
            /// Start time of first period in UTC
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
        public static IList<Models.PeriodAlertMetrics> GetPeriodAlertMetrics(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), int? periodLength = default(int?), System.DateTime? startTime = default(System.DateTime?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // startTime is a DateTime? passed without conversion. Per the parameter docs it should
            // already be in UTC.
            return operations.GetPeriodAlertMetricsAsync(groupByEntity, periodLength, startTime, preFilter, filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns alert count metrics by periods based on startime and period length
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='periodLength'>
            /// Minutes of period
            /// </param>
            /// <param name='startTime'>
            /// Start time of first period in UTC
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.PeriodAlertMetrics>> GetPeriodAlertMetricsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), int? periodLength = default(int?), System.DateTime? startTime = default(System.DateTime?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // periodLength is forwarded as is. Its unit here is documented as minutes, while
            // GetAlertMetrics documents periods per day.
            using (var _result = await operations.GetPeriodAlertMetricsWithHttpMessagesAsync(groupByEntity, periodLength, startTime, preFilter, filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the period metrics.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns open alert count metrics filters by preFilter and form field filter
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
        public static IList<Models.OpenAlerts> GetOpenAlerts(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // Blocking call. preFilter and filter are both strings and must not be swapped.
            return operations.GetOpenAlertsAsync(groupByEntity, preFilter, filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns open alert count metrics filters by preFilter and form field filter
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='groupByEntity'>
            /// Whether to group by entity or not. Only applicable for Events that have values
            /// for EntityID field
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.OpenAlerts>> GetOpenAlertsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, bool? groupByEntity = default(bool?), string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Forwarded in declared order with null headers.
            using (var _result = await operations.GetOpenAlertsWithHttpMessagesAsync(groupByEntity, preFilter, filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the open alert counts.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns aggregated open alerts
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
        public static IList<Models.OpenAlertsAggregate> GetOpenAlertsAggregate(this IRalvaVikAppDesignerIntegrationAPI operations, string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // Blocking call with three optional filters.
            return operations.GetOpenAlertsAggregateAsync(preFilter, filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns aggregated open alerts
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='preFilter'>
            /// JSON representation of query parameters to filter on server side
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.OpenAlertsAggregate>> GetOpenAlertsAggregateAsync(this IRalvaVikAppDesignerIntegrationAPI operations, string preFilter = default(string), string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // preFilter comes before filter, then ruleIds.
            using (var _result = await operations.GetOpenAlertsAggregateWithHttpMessagesAsync(preFilter, filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the aggregate list.
                return _result.Body;
            }
        }

        /// <summary>
            /// This method will return all Alerts in the system
            /// </summary>
            /// <remarks>
            /// Returns a list of all alerts
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='filter'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
        public static IList<Models.RecommendationAlert> RecommendationAlerts(this IRalvaVikAppDesignerIntegrationAPI operations, string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // filter comes before ruleIds here, the reverse of RecommendationsWithFormValues.
            return operations.RecommendationAlertsAsync(filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// This method will return all Alerts in the system
            /// </summary>
            /// <remarks>
            /// Returns a list of all alerts
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='filter'>
            /// </param>
            /// <param name='ruleIds'>
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationAlert>> RecommendationAlertsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Forwarded with null headers and the caller's token.
            using (var _result = await operations.RecommendationAlertsWithHttpMessagesAsync(filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the alerts as deserialized.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns alerts with form values and lastALerTime and CreateTime fields
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='filter'>
            /// Filter for alerts. Not for form fields
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
        public static IList<Models.RecommendationAlertWithData> RecommendationAlertsWithData(this IRalvaVikAppDesignerIntegrationAPI operations, string filter = default(string), IList<long?> ruleIds = default(IList<long?>))
        {
            // Blocking call. filter comes before ruleIds.
            return operations.RecommendationAlertsWithDataAsync(filter, ruleIds).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns alerts with form values and lastALerTime and CreateTime fields
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='filter'>
            /// Filter for alerts. Not for form fields
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<Models.RecommendationAlertWithData>> RecommendationAlertsWithDataAsync(this IRalvaVikAppDesignerIntegrationAPI operations, string filter = default(string), IList<long?> ruleIds = default(IList<long?>), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same forwarding pattern: no headers, and the token is passed through.
            using (var _result = await operations.RecommendationAlertsWithDataWithHttpMessagesAsync(filter, ruleIds, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the alerts with their data.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns recommendation alerts with form values based on filter
            /// </summary>
            /// <remarks>
            /// Returns recommendation alerts with form values based on filter
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
        public static IList<IDictionary<string, object>> RecommendationsWithFormValues(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?))
        {
            // Each row is an IDictionary<string, object>, so value types depend on how JSON is
            // deserialized, not on a fixed model.
            return operations.RecommendationsWithFormValuesAsync(ruleIds, filter, formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns recommendation alerts with form values based on filter
            /// </summary>
            /// <remarks>
            /// Returns recommendation alerts with form values based on filter
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<IDictionary<string, object>>> RecommendationsWithFormValuesAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // ruleIds comes before filter here, unlike RecommendationAlerts.
            using (var _result = await operations.RecommendationsWithFormValuesWithHttpMessagesAsync(ruleIds, filter, formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Rows are returned untyped. Callers must cast the values themselves.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns recommendation alerts with form values and alert timestamps based on
            /// filter
            /// </summary>
            /// <remarks>
            /// Returns recommendation alerts with form values based on filter
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
        public static IList<IDictionary<string, object>> RecommendationsWithFormValuesAndTimes(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?))
        {
            // Blocking call with the same parameters as RecommendationsWithFormValues.
            return operations.RecommendationsWithFormValuesAndTimesAsync(ruleIds, filter, formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns recommendation alerts with form values and alert timestamps based on
            /// filter
            /// </summary>
            /// <remarks>
            /// Returns recommendation alerts with form values based on filter
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<IDictionary<string, object>>> RecommendationsWithFormValuesAndTimesAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same argument order as RecommendationsWithFormValuesAsync.
            using (var _result = await operations.RecommendationsWithFormValuesAndTimesWithHttpMessagesAsync(ruleIds, filter, formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns untyped rows.
                return _result.Body;
            }
        }

        /// <summary>
            /// Returns alert count periodized with form values and timestamps. FIlters by
            /// form field filter and preFilter query params
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='fields'>
            /// Fields to select
            /// </param>
            /// <param name='periodLength'>
            /// Number of metrics periods per day
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
        public static IList<IDictionary<string, object>> AlertTimeMetrics(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), IList<string> fields = default(IList<string>), int? periodLength = default(int?), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?))
        {
            // fields is an IList<string> forwarded without checks. A null or empty list is passed
            // as given.
            return operations.AlertTimeMetricsAsync(ruleIds, fields, periodLength, filter, formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Returns alert count periodized with form values and timestamps. FIlters by
            /// form field filter and preFilter query params
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='fields'>
            /// Fields to select
            /// </param>
            /// <param name='periodLength'>
            /// Number of metrics periods per day
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<IDictionary<string, object>>> AlertTimeMetricsAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), IList<string> fields = default(IList<string>), int? periodLength = default(int?), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The order is ruleIds, fields, periodLength, filter, formId, formVersion, then null
            // headers and the token.
            using (var _result = await operations.AlertTimeMetricsWithHttpMessagesAsync(ruleIds, fields, periodLength, filter, formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns untyped rows.
                return _result.Body;
            }
        }

        /// <summary>
            /// Aggregate alert count and other form values based on grouping
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='groupByFields'>
            /// Fields to group by values
            /// </param>
            /// <param name='closedAfterDays'>
            /// Days to count closed alerts for
            /// </param>
            /// <param name='preFilter'>
            /// Filter for Alerts. Read more from http://odata.org
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
        public static IList<IDictionary<string, object>> AggregateAlertsCount(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), IList<string> groupByFields = default(IList<string>), int? closedAfterDays = default(int?), string preFilter = default(string), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?))
        {
            // Seven optional arguments are forwarded positionally. preFilter and filter are
            // adjacent strings, and formId and formVersion are adjacent long? values.
            return operations.AggregateAlertsCountAsync(ruleIds, groupByFields, closedAfterDays, preFilter, filter, formId, formVersion).GetAwaiter().GetResult();
        }

        /// <summary>
            /// Aggregate alert count and other form values based on grouping
            /// </summary>
            /// <remarks>
            /// </remarks>
            /// <param name='operations'>
            /// The operations group for this extension method.
            /// </param>
            /// <param name='ruleIds'>
            /// Filters specified rules
            /// </param>
            /// <param name='groupByFields'>
            /// Fields to group by values
            /// </param>
            /// <param name='closedAfterDays'>
            /// Days to count closed alerts for
            /// </param>
            /// <param name='preFilter'>
            /// Filter for Alerts. Read more from http://odata.org
            /// </param>
            /// <param name='filter'>
            /// Filter for Form Fields. Read more from http://odata.org
            /// </param>
            /// <param name='formId'>
            /// form id
            /// </param>
            /// <param name='formVersion'>
            /// form version
            /// </param>
            /// <param name='cancellationToken'>
            /// The cancellation token.
            /// </param>
        public static async Task<IList<IDictionary<string, object>>> AggregateAlertsCountAsync(this IRalvaVikAppDesignerIntegrationAPI operations, IList<long?> ruleIds = default(IList<long?>), IList<string> groupByFields = default(IList<string>), int? closedAfterDays = default(int?), string preFilter = default(string), string filter = default(string), long? formId = default(long?), long? formVersion = default(long?), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Forwarded in declared order with null headers and the caller's token.
            using (var _result = await operations.AggregateAlertsCountWithHttpMessagesAsync(ruleIds, groupByFields, closedAfterDays, preFilter, filter, formId, formVersion, null, cancellationToken).ConfigureAwait(false))
            {
                // Returns the aggregated rows as deserialized dictionaries.
                return _result.Body;
            }
        }
    }
}
