/*
 * Describes an operation belonging to an integration: an Index, a Name, an On value, optional When
 * and Filter strings, and links to the page and integration. Validate requires Name and On, caps
 * Name at 512 characters, and validates the nested Integration when set. Integration.Validate
 * validates each operation in its list, so both sides reach each other through these links.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class Operation
    {
        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public Operation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public Operation(string name, string on, long? id = default(long?), long? pageId = default(long?), long? integrationId = default(long?), int? index = default(int?), string when = default(string), string filter = default(string), Integration integration = default(Integration))
            
        {
            // Name and on are the required positional parameters, matching the two fields Validate
            // rejects as null. Index and the ids are nullable and default to null.
            Id = id;
            PageId = pageId;
            IntegrationId = integrationId;
            Index = index;
            Name = name;
            On = on;
            When = when;
            Filter = filter;
            Integration = integration;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "IntegrationId")]
        public long? IntegrationId { get; set; }

        /// <summary>
        /// Index has no range check, so negative or repeated values pass Validate.
        /// </summary>
        [JsonProperty(PropertyName = "Index")]
        public int? Index { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "On")]
        public string On { get; set; }

        [JsonProperty(PropertyName = "When")]
        public string When { get; set; }

        [JsonProperty(PropertyName = "Filter")]
        public string Filter { get; set; }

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
            // Name is checked before On, so an operation missing both reports only Name. When and
            // Filter may be null.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (On == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "On");
            }
            if (Name != null)
            {
                // A 512-character Name passes, and a 513-character one throws MaxLength with limit
                // 512.
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            if (Integration != null)
            {
                Integration.Validate();
            }
        }
    }
}
