/*
 * Wraps a result set with untyped lists and nullable counts: a list of data items, total and group
 * counts, and a summary list. Unlike the other models, its JSON keys are camelCase, so they differ
 * in case from the C# property names.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class LoadResult
    {
        /// <summary>
        /// Initializes a new instance of the LoadResult class.
        /// </summary>
        public LoadResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LoadResult class.
        /// </summary>
        public LoadResult(IList<object> data = default(IList<object>), int? totalCount = default(int?), int? groupCount = default(int?), IList<object> summary = default(IList<object>))
            
        {
            Data = data;
            TotalCount = totalCount;
            GroupCount = groupCount;
            Summary = summary;
        }

        /// <summary>
        /// Items are typed as object, so each element is whatever Newtonsoft builds from the JSON
        /// token, and callers must convert it themselves.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<object> Data { get; set; }

        [JsonProperty(PropertyName = "totalCount")]
        public int? TotalCount { get; set; }

        [JsonProperty(PropertyName = "groupCount")]
        public int? GroupCount { get; set; }

        [JsonProperty(PropertyName = "summary")]
        public IList<object> Summary { get; set; }

    }
}
