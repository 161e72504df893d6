/*
 * Describes a page variable, holding its name, type, mode and value as strings, tied to a page by
 * PageId and optionally by the AppPage object. Validate applies the same rules as PageParameter:
 * no required fields, a 50-character cap on a non-null Name, and a nested page check.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class PageVariable
    {
        /// <summary>
        /// Initializes a new instance of the PageVariable class.
        /// </summary>
        public PageVariable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PageVariable class.
        /// </summary>
        public PageVariable(long? pageId = default(long?), string name = default(string), string type = default(string), string mode = default(string), string value = default(string), AppPage page = default(AppPage))
            
        {
            // All arguments are optional and default to null, so any subset can be supplied.
            PageId = pageId;
            Name = name;
            Type = type;
            Mode = mode;
            Value = value;
            Page = page;
        }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Mode")]
        public string Mode { get; set; }

        /// <summary>
        /// Value is held as a string whatever Type says. Turning it into a typed value is left to
        /// the code that reads Type.
        /// </summary>
        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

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
            // Name may be null. When set, 50 characters pass and 51 throw MaxLength with limit 50.
            if (Name != null)
            {
                if (Name.Length > 50)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 50);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // The nested page is validated last, so an over-long Name is reported even when the
            // page is also invalid.
            if (Page != null)
            {
                Page.Validate();
            }
        }
    }
}
