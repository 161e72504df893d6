/*
 * Holds the reply to a request that triggers a recommendation alert, read from JSON. It has four
 * independent properties and no Validate method, so a key missing from the reply leaves its
 * property null and nothing here checks the values.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class TriggerRecommendationAlertResponse
    {
        /// <summary>
        /// Initializes a new instance of the TriggerRecommendationAlertResponse class.
        /// </summary>
        public TriggerRecommendationAlertResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TriggerRecommendationAlertResponse class.
        /// </summary>
        public TriggerRecommendationAlertResponse(string responseCode = default(string), long? id = default(long?), System.DateTime? createdTime = default(System.DateTime?), bool? isNew = default(bool?))
        {
            // All four parameters are optional, so the parameterless path and this constructor can
            // both yield an instance with every property null.
            ResponseCode = responseCode;
            Id = id;
            CreatedTime = createdTime;
            IsNew = isNew;
        }

        [JsonProperty(PropertyName = "ResponseCode")]
        public string ResponseCode { get; set; }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "CreatedTime")]
        public System.DateTime? CreatedTime { get; set; }

        /// <summary>
        /// IsNew is a nullable bool, so callers reading it have three cases to handle: true, false
        /// and null.
        /// </summary>
        [JsonProperty(PropertyName = "IsNew")]
        public bool? IsNew { get; set; }
    }
}
