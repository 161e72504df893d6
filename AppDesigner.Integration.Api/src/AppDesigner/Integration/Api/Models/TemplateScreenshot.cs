/*
 * Carries one screenshot of a template as JSON, with its own key, the parent's key, the nested
 * parent and a flag marking it as a thumbnail. Validate requires only Screenshot to be non-null,
 * with no length limit, and then validates the attached Template if there is one.
 */
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class TemplateScreenshot
    {
        /// <summary>
        /// Initializes a new instance of the TemplateScreenshot class.
        /// </summary>
        public TemplateScreenshot()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemplateScreenshot class.
        /// </summary>
        public TemplateScreenshot(string screenshot, long? id = default(long?), long? templateId = default(long?), bool? isThumbnail = default(bool?), Template template = default(Template))
        {
            // The screenshot argument is the only required one, but null is stored without
            // complaint until Validate runs.
            Id = id;
            Screenshot = screenshot;
            TemplateId = templateId;
            IsThumbnail = isThumbnail;
            Template = template;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Screenshot")]
        public string Screenshot { get; set; }

        [JsonProperty(PropertyName = "TemplateId")]
        public long? TemplateId { get; set; }

        /// <summary>
        /// IsThumbnail is independent of the parent's Thumbnail string; setting it does not update
        /// the template.
        /// </summary>
        [JsonProperty(PropertyName = "IsThumbnail")]
        public bool? IsThumbnail { get; set; }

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
            if (Screenshot == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Screenshot");
            }
            // A screenshot with no Template passes. With a Template attached, any failure in that
            // template, including one in its other screenshots or pages, is thrown from here.
            if (Template != null)
            {
                Template.Validate();
            }
        }
    }
}
