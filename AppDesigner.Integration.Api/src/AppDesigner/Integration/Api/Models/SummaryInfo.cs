using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// Summary option pairing a selector with a summary type. Both are optional strings that are
    /// not checked.
    /// </summary>
    public class SummaryInfo
    {
        /// <summary>
        /// Initializes a new instance of the SummaryInfo class.
        /// </summary>
        public SummaryInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SummaryInfo class.
        /// </summary>
        public SummaryInfo(string selector = default(string), string summaryType = default(string))
        {
            Selector = selector;
            SummaryType = summaryType;
        }

        [JsonProperty(PropertyName = "Selector")]
        public string Selector { get; set; }

        [JsonProperty(PropertyName = "SummaryType")]
        public string SummaryType { get; set; }
    }
}
