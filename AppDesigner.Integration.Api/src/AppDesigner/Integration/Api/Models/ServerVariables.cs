/*
 * Represents a named string value tied to a company, exchanged as JSON. Validate requires Value to
 * be non-null. When VariableName is present it is capped at 256 characters, but VariableName may
 * also be null. The nested Company object is carried but not validated here.
 */
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class ServerVariables
    {
        /// <summary>
        /// Initializes a new instance of the ServerVariables class.
        /// </summary>
        public ServerVariables()
        {
        }

        /// <summary>
        /// Initializes a new instance of the ServerVariables class.
        /// </summary>
        public ServerVariables(string value, long? companyId = default(long?), string variableName = default(string), Company company = default(Company))
        {
            // Value is the one required constructor argument even though it is assigned second;
            // each property is set once, so the order of assignments has no effect.
            CompanyId = companyId;
            Value = value;
            VariableName = variableName;
            Company = company;
        }

        [JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "VariableName")]
        public string VariableName { get; set; }

        [JsonProperty(PropertyName = "Company")]
        public Company Company { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only a null Value is rejected, so an empty string passes and Value has no length
            // limit.
            if (Value == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Value");
            }
            if (VariableName != null)
            {
                // A 256-character VariableName passes, while 257 characters throws MaxLength with
                // the limit 256.
                if (VariableName.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "VariableName", 256);
                }
                if (VariableName.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "VariableName", 0);
                }
            }
        }
    }
}
