/*
 * Carries one row of alert counts for an entity, as read from the integration API's
 * GetPeriodAlertMetrics operation; the client deserializes that answer into a list of these
 * objects. Every count is an int?, so a key that is missing from the JSON, or null in it, leaves
 * the property null rather than zero. The JsonProperty attributes bind each property to a fixed
 * key. In the second group of counts, C# names ending in Last map to keys ending in _Last. The
 * class holds data only and, unlike the recommendation models, has no Validate method.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Both constructors leave every property null unless a value is passed. Json.NET uses the
    /// public parameterless one when it builds instances from a response and then sets the
    /// properties one by one.
    /// </summary>
    public class PeriodAlertMetrics
    {
        /// <summary>
        /// Initializes a new instance of the PeriodAlertMetrics class.
        /// </summary>
        public PeriodAlertMetrics()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PeriodAlertMetrics class.
        /// </summary>
        public PeriodAlertMetrics(string entityId = default(string), int? generatedHigh = default(int?), int? generatedMed = default(int?), int? generatedLow = default(int?), int? resolved = default(int?), int? resolvedHigh = default(int?), int? resolvedMed = default(int?), int? resolvedLow = default(int?), int? autoResolved = default(int?), int? falsePositives = default(int?), int? generatedHighLast = default(int?), int? generatedMedLast = default(int?), int? generatedLowLast = default(int?), int? resolvedLast = default(int?), int? resolvedHighLast = default(int?), int? resolvedMedLast = default(int?), int? resolvedLowLast = default(int?), int? autoResolvedLast = default(int?), int? falsePositivesLast = default(int?))
            
        {
            // Each parameter is copied straight to its property with no range or sign check, so
            // negative or null counts pass through unchanged.
            EntityId = entityId;
            GeneratedHigh = generatedHigh;
            GeneratedMed = generatedMed;
            GeneratedLow = generatedLow;
            Resolved = resolved;
            ResolvedHigh = resolvedHigh;
            ResolvedMed = resolvedMed;
            ResolvedLow = resolvedLow;
            AutoResolved = autoResolved;
            FalsePositives = falsePositives;
            GeneratedHighLast = generatedHighLast;
            GeneratedMedLast = generatedMedLast;
            GeneratedLowLast = generatedLowLast;
            ResolvedLast = resolvedLast;
            ResolvedHighLast = resolvedHighLast;
            ResolvedMedLast = resolvedMedLast;
            ResolvedLowLast = resolvedLowLast;
            AutoResolvedLast = autoResolvedLast;
            FalsePositivesLast = falsePositivesLast;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "GeneratedHigh")]
        public int? GeneratedHigh { get; set; }

        [JsonProperty(PropertyName = "GeneratedMed")]
        public int? GeneratedMed { get; set; }

        [JsonProperty(PropertyName = "GeneratedLow")]
        public int? GeneratedLow { get; set; }

        /// <summary>
        /// Resolved is a single count with no severity suffix, apart from the ResolvedHigh,
        /// ResolvedMed and ResolvedLow counts that follow. Nothing here sums those three or keeps
        /// them consistent with it.
        /// </summary>
        [JsonProperty(PropertyName = "Resolved")]
        public int? Resolved { get; set; }

        [JsonProperty(PropertyName = "ResolvedHigh")]
        public int? ResolvedHigh { get; set; }

        [JsonProperty(PropertyName = "ResolvedMed")]
        public int? ResolvedMed { get; set; }

        [JsonProperty(PropertyName = "ResolvedLow")]
        public int? ResolvedLow { get; set; }

        [JsonProperty(PropertyName = "AutoResolved")]
        public int? AutoResolved { get; set; }

        [JsonProperty(PropertyName = "FalsePositives")]
        public int? FalsePositives { get; set; }

        /// <summary>
        /// From here on the PropertyName strings differ from the C# names by an underscore before
        /// Last. The C# name can change without affecting the wire format, but these strings must
        /// match the keys the server writes, or the values stay null.
        /// </summary>
        [JsonProperty(PropertyName = "GeneratedHigh_Last")]
        public int? GeneratedHighLast { get; set; }

        [JsonProperty(PropertyName = "GeneratedMed_Last")]
        public int? GeneratedMedLast { get; set; }

        [JsonProperty(PropertyName = "GeneratedLow_Last")]
        public int? GeneratedLowLast { get; set; }

        [JsonProperty(PropertyName = "Resolved_Last")]
        public int? ResolvedLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedHigh_Last")]
        public int? ResolvedHighLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedMed_Last")]
        public int? ResolvedMedLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedLow_Last")]
        public int? ResolvedLowLast { get; set; }

        [JsonProperty(PropertyName = "AutoResolved_Last")]
        public int? AutoResolvedLast { get; set; }

        [JsonProperty(PropertyName = "FalsePositives_Last")]
        public int? FalsePositivesLast { get; set; }

    }
}
