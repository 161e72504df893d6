/*
 * Links a user to a resource, identified by a type string and a Guid, as a JSON data object with
 * no validation. The user may be given as UserId, as the nested User object, or both, and nothing
 * ties the two together.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class NotificationSubscription
    {
        /// <summary>
        /// Initializes a new instance of the NotificationSubscription class.
        /// </summary>
        public NotificationSubscription()
        {
        }

        /// <summary>
        /// Initializes a new instance of the NotificationSubscription class.
        /// </summary>
        public NotificationSubscription(long? userId = default(long?), string resourceType = default(string), System.Guid? resourceId = default(System.Guid?), User user = default(User))
            
        {
            UserId = userId;
            ResourceType = resourceType;
            ResourceId = resourceId;
            User = user;
        }

        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// The Guid is nullable, so an absent ResourceId reads as null, not Guid.Empty.
        /// </summary>
        [JsonProperty(PropertyName = "ResourceId")]
        public System.Guid? ResourceId { get; set; }

        [JsonProperty(PropertyName = "User")]
        public User User { get; set; }

    }
}
