namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    public partial class ActionRequest
    {
        /// <summary>
        /// Initializes a new instance of the ActionRequest class.
        /// </summary>
        public ActionRequest()
        {
            // The parameterless constructor leaves every property null, so Validate throws on
            // ActionName until both required strings are set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the ActionRequest class.
        /// </summary>
        public ActionRequest(string actionName, string parameters, long? id = default(long?), string status = default(string), System.DateTime? requested = default(System.DateTime?), System.DateTime? completed = default(System.DateTime?), long? alertId = default(long?), RecommendationAlert alert = default(RecommendationAlert))
        {
            // Properties are assigned before CustomInit so any partial implementation sees the
            // constructor values, and can override them.
            Id = id;
            ActionName = actionName;
            Status = status;
            Requested = requested;
            Completed = completed;
            Parameters = parameters;
            AlertId = alertId;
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
        [JsonProperty(PropertyName = "ActionName")]
        public string ActionName { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Requested")]
        public System.DateTime? Requested { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Completed")]
        public System.DateTime? Completed { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Parameters")]
        public string Parameters { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AlertId")]
        public long? AlertId { get; set; }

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
            // Null checks run before the length checks, so a missing ActionName reports
            // CannotBeNull rather than a length rule.
            if (ActionName == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ActionName");
            }
            // Parameters is required but has no length limit; an empty string passes.
            if (Parameters == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Parameters");
            }
            if (ActionName != null)
            {
                // A 257-character name fails here; exactly 256 passes.
                if (ActionName.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "ActionName", 256);
                }
                // A string length is never negative, so this branch can never throw; an empty
                // ActionName is accepted.
                if (ActionName.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "ActionName", 0);
                }
            }
            // Only the nested alert is checked, and only when present; a null Alert with an
            // AlertId set passes.
            if (Alert != null)
            {
                Alert.Validate();
            }
        }
    }
}
