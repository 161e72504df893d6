/*
 * Describes a page template with its owner, categories, pages and screenshots, exchanged as JSON.
 * Name, Description and Thumbnail are required constructor arguments, but as in the other models
 * the constructor only stores them and Validate enforces them. Validate checks those three
 * strings, caps Name at 512 characters, then validates every non-null element of TemplateCategory,
 * TemplatePage and TemplateScreenshot, in that order. OwnerNavigation, the nested User, is carried
 * but never validated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class Template
    {
        /// <summary>
        /// Initializes a new instance of the Template class.
        /// </summary>
        public Template()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Template class.
        /// </summary>
        public Template(string name, string description, string thumbnail, long? id = default(long?), long? owner = default(long?), System.DateTime? lastModified = default(System.DateTime?), User ownerNavigation = default(User), IList<TemplateCategory> templateCategory = default(IList<TemplateCategory>), IList<TemplatePage> templatePage = default(IList<TemplatePage>), IList<TemplateScreenshot> templateScreenshot = default(IList<TemplateScreenshot>))
        {
            // Arguments are copied unchecked, and the three lists are kept as the caller's own
            // list references.
            Id = id;
            Name = name;
            Description = description;
            // Owner holds the owner's numeric key, while OwnerNavigation holds the nested User;
            // this class does not check that the two agree.
            Owner = owner;
            LastModified = lastModified;
            Thumbnail = thumbnail;
            OwnerNavigation = ownerNavigation;
            TemplateCategory = templateCategory;
            TemplatePage = templatePage;
            TemplateScreenshot = templateScreenshot;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "Owner")]
        public long? Owner { get; set; }

        [JsonProperty(PropertyName = "LastModified")]
        public System.DateTime? LastModified { get; set; }

        /// <summary>
        /// Thumbnail is a required string held on the template itself, separate from the
        /// IsThumbnail flag on each TemplateScreenshot; neither updates the other.
        /// </summary>
        [JsonProperty(PropertyName = "Thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty(PropertyName = "OwnerNavigation")]
        public User OwnerNavigation { get; set; }

        [JsonProperty(PropertyName = "TemplateCategory")]
        public IList<TemplateCategory> TemplateCategory { get; set; }

        [JsonProperty(PropertyName = "TemplatePage")]
        public IList<TemplatePage> TemplatePage { get; set; }

        [JsonProperty(PropertyName = "TemplateScreenshot")]
        public IList<TemplateScreenshot> TemplateScreenshot { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The required-field checks run before the length check, so a null Name reports
            // CannotBeNull. With Name set but Description null, Description is the field reported.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Description == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Description");
            }
            if (Thumbnail == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Thumbnail");
            }
            if (Name != null)
            {
                // A 512-character Name passes, and 513 characters throws MaxLength carrying 512.
                // Description and Thumbnail have no length limit.
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Each list may be null or contain nulls, and both are skipped. A failure inside
            // TemplateCategory stops the method before TemplatePage or TemplateScreenshot are
            // examined.
            if (TemplateCategory != null)
            {
                foreach (var element in TemplateCategory)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            // Each page is checked with its own rules: six required strings and a 512-character
            // Name.
            if (TemplatePage != null)
            {
                foreach (var element1 in TemplatePage)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            if (TemplateScreenshot != null)
            {
                foreach (var element2 in TemplateScreenshot)
                {
                    if (element2 != null)
                    {
                        element2.Validate();
                    }
                }
            }
        }
    }
}
