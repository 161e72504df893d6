namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// AlertMetrics
    /// </summary>
    public partial class AlertMetrics
    {
        /// <summary>
        /// Initializes a new instance of the AlertMetrics class.
        /// </summary>
        public AlertMetrics()
        {
            // This model has no Validate method, so nothing enforces its values before sending.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AlertMetrics class.
        /// </summary>
        public AlertMetrics(string entityId = default(string), int? period = default(int?), int? generatedHighCount = default(int?), int? generatedMedCount = default(int?), int? generatedLowCount = default(int?), int? resolvedCount = default(int?), int? resolvedHighCount = default(int?), int? resolvedMediumCount = default(int?), int? resolvedLowCount = default(int?), int? autoResolved = default(int?), int? falsePositives = default(int?))
        {
            // Each count is nullable independently; nothing here ties ResolvedCount to the sum of
            // the high, medium and low resolved counts, so 5 with parts 1, 1, 1 is accepted.
            EntityId = entityId;
            // Period is passed through as given; no range is checked, so zero or negative values
            // are sent unchanged.
            Period = period;
            GeneratedHighCount = generatedHighCount;
            // The generated counts use the name GeneratedMedCount while the resolved one is
            // ResolvedMediumCount; the JSON names follow the property names exactly, so renaming
            // either changes the wire format.
            GeneratedMedCount = generatedMedCount;
            GeneratedLowCount = generatedLowCount;
            ResolvedCount = resolvedCount;
            ResolvedHighCount = resolvedHighCount;
            ResolvedMediumCount = resolvedMediumCount;
            ResolvedLowCount = resolvedLowCount;
            AutoResolved = autoResolved;
            FalsePositives = falsePositives;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Period")]
        public int? Period { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "GeneratedHighCount")]
        public int? GeneratedHighCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "GeneratedMedCount")]
        public int? GeneratedMedCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "GeneratedLowCount")]
        public int? GeneratedLowCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ResolvedCount")]
        public int? ResolvedCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ResolvedHighCount")]
        public int? ResolvedHighCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ResolvedMediumCount")]
        public int? ResolvedMediumCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ResolvedLowCount")]
        public int? ResolvedLowCount { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AutoResolved")]
        public int? AutoResolved { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "FalsePositives")]
        public int? FalsePositives { get; set; }

    }
}
