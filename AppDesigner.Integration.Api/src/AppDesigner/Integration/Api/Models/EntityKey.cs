namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// Identifies an entity by type name and key value; it has no Validate method.
    /// </summary>
    public class EntityKey
    {
        /// <summary>
        /// Initializes a new instance of the EntityKey class.
        /// </summary>
        public EntityKey() { }

        /// <summary>
        /// Initializes a new instance of the EntityKey class.
        /// </summary>
        public EntityKey(string entityTypeName = default(string), object keyValue = default(object))
        {
            EntityTypeName = entityTypeName;
            KeyValue = keyValue;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "EntityTypeName")]
        public string EntityTypeName { get; set; }

        /// <summary>
        /// KeyValue is typed as object, so its JSON shape depends on the runtime type that
        /// Newtonsoft.Json serializes.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "KeyValue")]
        public object KeyValue { get; set; }
    }
}
