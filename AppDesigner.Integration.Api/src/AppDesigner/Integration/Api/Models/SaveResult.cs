/*
 * Holds what the API returns after a save, read from JSON: the saved entities, key mappings,
 * deleted keys and errors. Entities and Errors are lists of object, so each element is whatever
 * Newtonsoft.Json builds for arbitrary JSON (a JObject for a JSON object), and callers must
 * convert it themselves. There is no Validate method, and each list stays null when it is not
 * supplied.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class SaveResult
    {
        /// <summary>
        /// Initializes a new instance of the SaveResult class.
        /// </summary>
        public SaveResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the SaveResult class.
        /// </summary>
        public SaveResult(IList<object> entities = default(IList<object>), IList<KeyMapping> keyMappings = default(IList<KeyMapping>), IList<EntityKey> deletedKeys = default(IList<EntityKey>), IList<object> errors = default(IList<object>))
        {
            Entities = entities;
            KeyMappings = keyMappings;
            DeletedKeys = deletedKeys;
            Errors = errors;
        }

        [JsonProperty(PropertyName = "Entities")]
        public IList<object> Entities { get; set; }

        [JsonProperty(PropertyName = "KeyMappings")]
        public IList<KeyMapping> KeyMappings { get; set; }

        [JsonProperty(PropertyName = "DeletedKeys")]
        public IList<EntityKey> DeletedKeys { get; set; }

        [JsonProperty(PropertyName = "Errors")]
        public IList<object> Errors { get; set; }
    }
}
