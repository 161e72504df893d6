/*
 * Links an application to a tag by name within a company, with optional references to the
 * Application and Tag records themselves, serialized to JSON under the attribute keys. Every
 * property is optional. Validate only bounds TagName and then hands off to the linked Application
 * and Tag.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;

    public class AppTags
    {
        /// <summary>
        /// Initializes a new instance of the AppTags class.
        /// </summary>
        public AppTags()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AppTags class.
        /// </summary>
        public AppTags(long? applicationId = default(long?), string tagName = default(string), long? companyId = default(long?), bool? extra = default(bool?), Application application = default(Application), Tag tag = default(Tag))
        {
            ApplicationId = applicationId;
            TagName = tagName;
            CompanyId = companyId;
            Extra = extra;
            Application = application;
            Tag = tag;
        }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "TagName")]
        public string TagName { get; set; }

        [JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [JsonProperty(PropertyName = "Extra")]
        public bool? Extra { get; set; }

        [JsonProperty(PropertyName = "Application")]
        public Application Application { get; set; }

        [JsonProperty(PropertyName = "Tag")]
        public Tag Tag { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A null TagName is accepted. A non-null one may be at most 256 characters, so 256
            // passes and 257 throws MaxLength carrying the limit 256.
            if (TagName != null)
            {
                if (TagName.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "TagName", 256);
                }
                if (TagName.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "TagName", 0);
                }
            }
            // The linked records are checked after TagName and only when present. Application is
            // validated before Tag, so when both are invalid the Application error is the one that
            // surfaces.
            if (Application != null)
            {
                Application.Validate();
            }
            if (Tag != null)
            {
                Tag.Validate();
            }
        }
    }
}
