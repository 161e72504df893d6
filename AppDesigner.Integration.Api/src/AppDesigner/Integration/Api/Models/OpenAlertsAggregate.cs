namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Counts of assets by highest open alert severity. All three counts are nullable and
    /// unvalidated.
    /// </summary>
    public class OpenAlertsAggregate
    {
        /// <summary>
        /// Initializes a new instance of the OpenAlertsAggregate class.
        /// </summary>
        public OpenAlertsAggregate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenAlertsAggregate class.
        /// </summary>
        public OpenAlertsAggregate(int? highAssets = default(int?), int? medAssets = default(int?), int? lowAssets = default(int?))
            
        {
            HighAssets = highAssets;
            MedAssets = medAssets;
            LowAssets = lowAssets;
        }

        [JsonProperty(PropertyName = "HighAssets")]
        public int? HighAssets { get; set; }

        [JsonProperty(PropertyName = "MedAssets")]
        public int? MedAssets { get; set; }

        [JsonProperty(PropertyName = "LowAssets")]
        public int? LowAssets { get; set; }

    }
}
