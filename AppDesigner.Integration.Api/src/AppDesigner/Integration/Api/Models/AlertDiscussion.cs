namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    /// <summary>
    /// AlertDiscussion
    /// </summary>

    public partial class AlertDiscussion
    {
        /// <summary>
        /// Initializes a new instance of the AlertDiscussion class.
        /// </summary>
        public AlertDiscussion()
        {
            // Comment starts null here, so Validate fails until it is set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AlertDiscussion class.
        /// </summary>
        public AlertDiscussion(string comment, long? id = default(long?), long? alertId = default(long?), long? userId = default(long?), System.DateTime? timestamp = default(System.DateTime?), System.DateTime? editedTimestamp = default(System.DateTime?), string strippedComment = default(string), bool? deleted = default(bool?), RecommendationAlert alert = default(RecommendationAlert), User user = default(User), IList<AlertUserTrace> alertUserTrace = default(IList<AlertUserTrace>))
        {
            // All assignments precede CustomInit so a partial implementation can read or replace
            // them.
            Id = id;
            AlertId = alertId;
            UserId = userId;
            Timestamp = timestamp;
            EditedTimestamp = editedTimestamp;
            Comment = comment;
            StrippedComment = strippedComment;
            Deleted = deleted;
            Alert = alert;
            User = user;
            AlertUserTrace = alertUserTrace;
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
        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Timestamp")]
        public System.DateTime? Timestamp { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "EditedTimestamp")]
        public System.DateTime? EditedTimestamp { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "StrippedComment")]
        public string StrippedComment { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Deleted")]
        public bool? Deleted { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Alert")]
        public RecommendationAlert Alert { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "User")]
        public User User { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AlertUserTrace")]
        public IList<AlertUserTrace> AlertUserTrace { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Comment is the only required field; StrippedComment and Deleted are never checked.
            if (Comment == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Comment");
            }
            // Validation descends into the alert first, so an invalid alert throws before any
            // trace entry is examined.
            if (Alert != null)
            {
                Alert.Validate();
            }
            // A null list is allowed, and null entries inside it are skipped rather than rejected.
            if (AlertUserTrace != null)
            {
                // Each trace validates its own alert and discussion, so a trace pointing back at
                // this discussion recurses again; a cyclic graph never ends.
                foreach (var element in AlertUserTrace)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
