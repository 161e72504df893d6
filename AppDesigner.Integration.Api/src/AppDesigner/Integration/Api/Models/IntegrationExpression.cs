/*
 * Describes a named expression tied to an integration: its type, the expression text, and optional
 * links back to the owning integration and page. Validate requires Name and Expression, caps Name
 * at 256 characters, and then validates the referenced Integration when one is set.
 * Integration.Validate in turn validates its expression list, so calling Validate on either side
 * walks the linked objects.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class IntegrationExpression
    {
        /// <summary>
        /// Initializes a new instance of the IntegrationExpression class.
        /// </summary>
        public IntegrationExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IntegrationExpression class.
        /// </summary>
        public IntegrationExpression(string name, string expression, long? id = default(long?), string type = default(string), long? integrationId = default(long?), long? pageId = default(long?), Integration integration = default(Integration))
            
        {
            // Name and expression are the required positional parameters, matching the two fields
            // Validate refuses as null. The rest default to null.
            Id = id;
            Name = name;
            Type = type;
            Expression = expression;
            IntegrationId = integrationId;
            PageId = pageId;
            Integration = integration;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Expression")]
        public string Expression { get; set; }

        [JsonProperty(PropertyName = "IntegrationId")]
        public long? IntegrationId { get; set; }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Integration")]
        public Integration Integration { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only Name and Expression are mandatory, and Type and the ids may stay null.
            // Expression has no length cap here, so any non-null string passes.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Expression == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Expression");
            }
            if (Name != null)
            {
                // A 256-character Name passes and 257 throws MaxLength with limit 256, a tighter
                // cap than the 416 used by Integration.
                if (Name.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // The back-reference is validated only when the object is set. An expression carrying
            // just IntegrationId skips the integration's rules.
            if (Integration != null)
            {
                Integration.Validate();
            }
        }
    }
}
