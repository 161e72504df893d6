using System;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// Link between a template and a category, identified by CategoryId as a Guid.
    /// </summary>
    public class TemplateCategory
    {
        /// <summary>
        /// Initializes a new instance of the TemplateCategory class.
        /// </summary>
        public TemplateCategory()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemplateCategory class.
        /// </summary>
        public TemplateCategory(long? templateId = default(long?), System.Guid? categoryId = default(System.Guid?), Template template = default(Template))
        {
            TemplateId = templateId;
            CategoryId = categoryId;
            Template = template;
        }

        [JsonProperty(PropertyName = "TemplateId")]
        public long? TemplateId { get; set; }

        [JsonProperty(PropertyName = "CategoryId")]
        public System.Guid? CategoryId { get; set; }

        [JsonProperty(PropertyName = "Template")]
        public Template Template { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only the linked Template is checked; the two ids are not validated.
            if (Template != null)
            {
                Template.Validate();
            }
        }
    }
}
