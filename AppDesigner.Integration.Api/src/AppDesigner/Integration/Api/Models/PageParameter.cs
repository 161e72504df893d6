/*
 * Describes a named, typed parameter of an app page, keyed by PageId and optionally carrying the
 * AppPage itself. Validate makes no field mandatory. It only caps a non-null Name at 50 characters
 * and then validates the nested page when present.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class PageParameter
    {

        /// <summary>
        /// Initializes a new instance of the PageParameter class.
        /// </summary>
        public PageParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PageParameter class.
        /// </summary>
        public PageParameter(long? pageId = default(long?), string name = default(string), string type = default(string), AppPage page = default(AppPage))
            
        {
            // Every argument is optional, so a parameter can be built with only a page id and have
            // its other fields set later.
            PageId = pageId;
            Name = name;
            Type = type;
            Page = page;
        }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Page")]
        public AppPage Page { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (Name != null)
            {
                // A null Name skips this check. A 50-character Name passes, and a 51-character one
                // throws MaxLength with limit 50.
                if (Name.Length > 50)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 50);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Page rules live in AppPage, and this call forwards to them only when a page object
            // is attached.
            if (Page != null)
            {
                Page.Validate();
            }
        }
    }
}
