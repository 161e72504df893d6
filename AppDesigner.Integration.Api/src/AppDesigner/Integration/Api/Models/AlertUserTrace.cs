namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AlertUserTrace
    /// </summary>

    public partial class AlertUserTrace
    {
        /// <summary>
        /// Initializes a new instance of the AlertUserTrace class.
        /// </summary>
        public AlertUserTrace()
        {
            // With all fields optional, this instance always validates unless a nested object
            // fails.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AlertUserTrace class.
        /// </summary>
        public AlertUserTrace(long? alertId = default(long?), long? userId = default(long?), System.DateTime? alertSeen = default(System.DateTime?), long? discussionSeen = default(long?), RecommendationAlert alert = default(RecommendationAlert), AlertDiscussion discussionSeenNavigation = default(AlertDiscussion), User user = default(User))
        {
            // AlertId and UserId are assigned alongside the navigation objects with no check that
            // they agree, such as AlertId matching Alert.Id.
            AlertId = alertId;
            UserId = userId;
            AlertSeen = alertSeen;
            // DiscussionSeen holds an id, while DiscussionSeenNavigation carries the object; both
            // are kept independently.
            DiscussionSeen = discussionSeen;
            Alert = alert;
            DiscussionSeenNavigation = discussionSeenNavigation;
            User = user;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>

        partial void CustomInit();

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
        [JsonProperty(PropertyName = "AlertSeen")]
        public System.DateTime? AlertSeen { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "DiscussionSeen")]
        public long? DiscussionSeen { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Alert")]
        public RecommendationAlert Alert { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "DiscussionSeenNavigation")]
        public AlertDiscussion DiscussionSeenNavigation { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "User")]
        public User User { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The alert is validated before the discussion, so an alert failure is reported first.
            if (Alert != null)
            {
                Alert.Validate();
            }
            // The discussion validation descends into its own trace list, so traces linking each
            // other recurse without a depth limit.
            if (DiscussionSeenNavigation != null)
            {
                DiscussionSeenNavigation.Validate();
            }
        }
    }
}
