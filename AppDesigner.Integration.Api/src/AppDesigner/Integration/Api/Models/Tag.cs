/*
 * Models a tag that belongs to a company and links to apps through a list of AppTags entries,
 * carried as JSON. Nothing on a tag is required. Validate only caps Name at 256 characters when it
 * is set, and then validates each non-null AppTags element. The Company object is not validated.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class Tag
    {
        /// <summary>
        /// Initializes a new instance of the Tag class.
        /// </summary>
        public Tag()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Tag class.
        /// </summary>
        public Tag(string name = default(string), long? companyId = default(long?), Company company = default(Company), IList<AppTags> appTags = default(IList<AppTags>))
        {
            // All four constructor parameters are optional, so new Tag() and new Tag(name) both
            // produce instances that pass the null checks in Validate.
            Name = name;
            CompanyId = companyId;
            Company = company;
            AppTags = appTags;
        }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [JsonProperty(PropertyName = "Company")]
        public Company Company { get; set; }

        [JsonProperty(PropertyName = "AppTags")]
        public IList<AppTags> AppTags { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A null Name is allowed here, unlike Template and TemplatePage, where a missing Name
            // throws. When present, 256 characters pass and 257 throws.
            if (Name != null)
            {
                if (Name.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            if (AppTags != null)
            {
                // A null AppTags list or null entries in it are skipped; elements are checked in
                // order, and the first failure stops the loop.
                foreach (var element in AppTags)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
        }
    }
}
