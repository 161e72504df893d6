namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;

    /// <summary>
    /// A single keyed change; unlike the other models its JSON names are lower-case, and it has no
    /// validation.
    /// </summary>
    public class Change
    {
        /// <summary>
        /// Initializes a new instance of the Change class.
        /// </summary>
        public Change()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Change class.
        /// </summary>
        public Change(string key = default(string), string type = default(string), string data = default(string))
        {
            Key = key;
            Type = type;
            Data = data;
        }

        /// <summary>
        /// Serialized as "key", not "Key"; case-sensitive readers on the service side depend on
        /// this name.
        /// </summary>
        [JsonProperty(PropertyName = "key")]
        public string Key { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }
    }
}
