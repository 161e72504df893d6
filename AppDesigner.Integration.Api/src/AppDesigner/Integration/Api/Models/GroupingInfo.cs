/*
 * Carries grouping options as four optional values, serialised by Newtonsoft.Json under keys equal
 * to the property names. It has no Validate method, so nothing checks these values.
 */
namespace AppDesigner.Integration.Api.Models
{
    public class GroupingInfo
    {
        /// <summary>
        /// Initializes a new instance of the GroupingInfo class.
        /// </summary>
        public GroupingInfo() { }

        /// <summary>
        /// Initializes a new instance of the GroupingInfo class.
        /// </summary>
        public GroupingInfo(string groupInterval = default(string), bool? isExpanded = default(bool?), string selector = default(string), bool? desc = default(bool?))
        {
            // Every constructor argument is optional. Unset flags stay null rather than false, so
            // IsExpanded and Desc can show that no choice was given.
            GroupInterval = groupInterval;
            IsExpanded = isExpanded;
            Selector = selector;
            Desc = desc;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "GroupInterval")]
        public string GroupInterval { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "IsExpanded")]
        public bool? IsExpanded { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Selector")]
        public string Selector { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Desc")]
        public bool? Desc { get; set; }
    }
}
