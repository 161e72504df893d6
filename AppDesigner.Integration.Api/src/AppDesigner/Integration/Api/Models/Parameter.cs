/*
 * Describes a named value belonging to a connection, with a flag saying whether the value is
 * encrypted. It is keyed by ConnectionId and optionally carries the Connection itself. Validate
 * requires Value, caps a non-null Name at 512 characters, and validates the nested connection when
 * set.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class Parameter
    {
        /// <summary>
        /// Initializes a new instance of the Parameter class.
        /// </summary>
        public Parameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Parameter class.
        /// </summary>
        public Parameter(string value, long? connectionId = default(long?), string name = default(string), bool? encrypted = default(bool?), Connection connection = default(Connection))
            
        {
            // Value is the only required positional parameter because it is the only field
            // Validate rejects as null. Name may be omitted.
            ConnectionId = connectionId;
            Name = name;
            Value = value;
            Encrypted = encrypted;
            Connection = connection;
        }

        [JsonProperty(PropertyName = "ConnectionId")]
        public long? ConnectionId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        /// <summary>
        /// Encrypted only records a flag. This class neither encrypts nor decrypts Value, so Value
        /// is serialized exactly as given.
        /// </summary>
        [JsonProperty(PropertyName = "Encrypted")]
        public bool? Encrypted { get; set; }

        [JsonProperty(PropertyName = "Connection")]
        public Connection Connection { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // An empty string passes and only null fails. Because this check comes first, a
            // missing Value is reported ahead of an over-long Name.
            if (Value == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Value");
            }
            if (Name != null)
            {
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Connection validation runs last and only when the object is attached. ConnectionId
            // alone is not checked.
            if (Connection != null)
            {
                Connection.Validate();
            }
        }
    }
}
