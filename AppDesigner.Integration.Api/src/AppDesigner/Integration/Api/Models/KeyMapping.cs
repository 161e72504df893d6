namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Pairs a temporary key with the real key assigned for an entity type. Both values are untyped
    /// objects, so their runtime type depends on the JSON received.
    /// </summary>
    public class KeyMapping
    {
        /// <summary>
        /// Initializes a new instance of the KeyMapping class.
        /// </summary>
        public KeyMapping()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyMapping class.
        /// </summary>
        public KeyMapping(string entityTypeName = default(string), object tempValue = default(object), object realValue = default(object))
            
        {
            EntityTypeName = entityTypeName;
            TempValue = tempValue;
            RealValue = realValue;
        }

        [JsonProperty(PropertyName = "EntityTypeName")]
        public string EntityTypeName { get; set; }

        [JsonProperty(PropertyName = "TempValue")]
        public object TempValue { get; set; }

        [JsonProperty(PropertyName = "RealValue")]
        public object RealValue { get; set; }

    }
}
