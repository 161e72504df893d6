using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// Sorting option for one selector. It has no validation, so a null Selector is passed through
    /// unchanged.
    /// </summary>
    public class SortingInfo
    {
        /// <summary>
        /// Initializes a new instance of the SortingInfo class.
        /// </summary>
        public SortingInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SortingInfo class.
        /// </summary>
        public SortingInfo(string selector = default(string), bool? desc = default(bool?))
        {
            Selector = selector;
            Desc = desc;
        }

        [JsonProperty(PropertyName = "Selector")]
        public string Selector { get; set; }

        /// <summary>
        /// Desc is nullable, so leaving it unset differs from setting it to false when it is
        /// serialized.
        /// </summary>
        [JsonProperty(PropertyName = "Desc")]
        public bool? Desc { get; set; }
    }
}
