namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AlertData
    /// </summary>

    public partial class AlertData
    {
        /// <summary>
        /// Initializes a new instance of the AlertData class.
        /// </summary>
        public AlertData()
        {
            // Data starts null here, so an instance built this way fails Validate until Data is
            // assigned.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AlertData class.
        /// </summary>
        public AlertData(string data, long? id = default(long?), long? alertId = default(long?), System.DateTime? timestamp = default(System.DateTime?), RecommendationAlert alert = default(RecommendationAlert))
        {
            // Data is the only required constructor argument; the others default to null and are
            // omitted from no check.
            Id = id;
            AlertId = alertId;
            Data = data;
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
        [JsonProperty(PropertyName = "Data")]
        public string Data { get; set; }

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
            // Data has no length rule, so an empty string is valid and only null is rejected.
            if (Data == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Data");
            }
            // The linked alert is validated recursively; a failure inside it surfaces as its own
            // ValidationException.
            if (Alert != null)
            {
                Alert.Validate();
            }
        }
    }
}
