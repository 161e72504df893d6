namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AlertEvent
    /// </summary>

    public partial class AlertEvent
    {
        /// <summary>
        /// Initializes a new instance of the AlertEvent class.
        /// </summary>
        public AlertEvent()
        {
            // Every field is optional, so an instance built this way always passes Validate unless
            // its alert fails.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AlertEvent class.
        /// </summary>
        public AlertEvent(long? id = default(long?), long? alertId = default(long?), string type = default(string), string parameters = default(string), long? actor = default(long?), System.DateTime? timestamp = default(System.DateTime?), RecommendationAlert alert = default(RecommendationAlert))
        {
            // Values are set before CustomInit so the partial hook sees them.
            Id = id;
            AlertId = alertId;
            Type = type;
            Parameters = parameters;
            Actor = actor;
            Timestamp = timestamp;
            Alert = alert;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>

        partial void CustomInit();

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AlertId")]
        public long? AlertId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Parameters")]
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Actor")]
        public long? Actor { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Timestamp")]
        public System.DateTime? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Alert")]
        public RecommendationAlert Alert { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // This is the only check: Type, Parameters and Actor are never validated, and a null
            // Alert passes.
            if (Alert != null)
            {
                Alert.Validate();
            }
        }
    }
}
