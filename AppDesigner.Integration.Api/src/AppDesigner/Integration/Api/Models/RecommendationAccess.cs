/*
 * Links a user to a recommendation by their ids, with a permission string and a favourite flag. It
 * may also carry the full Recommendation and User objects when the JSON includes them. Its
 * Validate checks nothing of its own and only forwards to the embedded Recommendation when one is
 * present.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class RecommendationAccess
    {
        /// <summary>
        /// Initializes a new instance of the RecommendationAccess class.
        /// </summary>
        public RecommendationAccess()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RecommendationAccess class.
        /// </summary>
        public RecommendationAccess(long? userId = default(long?), long? recommendationId = default(long?), string permission = default(string), bool? favourite = default(bool?), Recommendation recommendation = default(Recommendation), User user = default(User))
            
        {
            UserId = userId;
            RecommendationId = recommendationId;
            // Permission is stored as given. No set of allowed values is enforced here, and null
            // is accepted.
            Permission = permission;
            Favourite = favourite;
            Recommendation = recommendation;
            User = user;
        }

        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        [JsonProperty(PropertyName = "RecommendationId")]
        public long? RecommendationId { get; set; }

        [JsonProperty(PropertyName = "Permission")]
        public string Permission { get; set; }

        [JsonProperty(PropertyName = "Favourite")]
        public bool? Favourite { get; set; }

        [JsonProperty(PropertyName = "Recommendation")]
        public Recommendation Recommendation { get; set; }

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
            // With Recommendation null the method returns at once, so an access record holding
            // only ids always validates. User is never checked.
            if (Recommendation != null)
            {
                Recommendation.Validate();
            }
        }
    }
}
