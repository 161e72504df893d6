/*
 * Reports open alert counts for one entity, a total plus separate high, medium and low counts, as
 * nullable integers in a JSON data object. There is no Validate method, so nothing checks that the
 * three level counts add up to OpenAlertCount or that any count is non-negative.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class OpenAlerts
    {
        /// <summary>
        /// Initializes a new instance of the OpenAlerts class.
        /// </summary>
        public OpenAlerts()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenAlerts class.
        /// </summary>
        public OpenAlerts(string entityId = default(string), int? openAlertCount = default(int?), int? openHighCount = default(int?), int? openMedCount = default(int?), int? openLowCount = default(int?))
            
        {
            // Each count may be omitted and then stays null, which callers must tell apart from a
            // count of zero.
            EntityId = entityId;
            OpenAlertCount = openAlertCount;
            OpenHighCount = openHighCount;
            OpenMedCount = openMedCount;
            OpenLowCount = openLowCount;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "OpenAlertCount")]
        public int? OpenAlertCount { get; set; }

        [JsonProperty(PropertyName = "OpenHighCount")]
        public int? OpenHighCount { get; set; }

        [JsonProperty(PropertyName = "OpenMedCount")]
        public int? OpenMedCount { get; set; }
        
        [JsonProperty(PropertyName = "OpenLowCount")]
        public int? OpenLowCount { get; set; }
    }
}
