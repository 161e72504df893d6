/*
 * Carries two counts, Active and Resolved, for one entity and recommendation as a plain JSON data
 * object. It has no Validate method, so every field may be null and nothing checks the counts
 * against each other.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class IntegrationCountRecommendation
    {
        /// <summary>
        /// Initializes a new instance of the IntegrationCountRecommendation
        /// class.
        /// </summary>
        public IntegrationCountRecommendation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IntegrationCountRecommendation
        /// class.
        /// </summary>
        public IntegrationCountRecommendation(string entityId = default(string), long? recommendationId = default(long?), int? active = default(int?), int? resolved = default(int?))
            
        {
            // Every constructor argument is optional, so both the empty form and this one yield an
            // object whose unset fields stay null.
            EntityId = entityId;
            RecommendationId = recommendationId;
            Active = active;
            Resolved = resolved;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "RecommendationId")]
        public long? RecommendationId { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public int? Active { get; set; }

        [JsonProperty(PropertyName = "Resolved")]
        public int? Resolved { get; set; }

    }
}
