namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Application
    /// </summary>
    public partial class Application
    {
        /// <summary>
        /// Initializes a new instance of the Application class.
        /// </summary>
        public Application()
        {
            // Name, Icon and Description all start null here, so Validate fails until each is set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the Application class.
        /// </summary>
        public Application(string name, string icon, string description, long? id = default(long?), Guid? categoryId = default(Guid?), Guid? universalId = default(Guid?), string notes = default(string), string defaultTheme = default(string), BusinessCase businessCase = default(BusinessCase), IList<AppAccess> appAccess = default(IList<AppAccess>), IList<AppFavourite> appFavourite = default(IList<AppFavourite>), IList<AppRunAccess> appRunAccess = default(IList<AppRunAccess>), IList<AppTags> appTags = default(IList<AppTags>), IList<AppVersion> appVersion = default(IList<AppVersion>))
        {
            // Values are set before CustomInit so the partial hook sees them.
            Id = id;
            Name = name;
            Icon = icon;
            Description = description;
            // CategoryId and UniversalId are optional and never checked.
            CategoryId = categoryId;
            UniversalId = universalId;
            Notes = notes;
            DefaultTheme = defaultTheme;
            BusinessCase = businessCase;
            AppAccess = appAccess;
            AppFavourite = appFavourite;
            AppRunAccess = appRunAccess;
            AppTags = appTags;
            AppVersion = appVersion;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>
        partial void CustomInit();

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Icon")]
        public string Icon { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "CategoryId")]
        public Guid? CategoryId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "UniversalId")]
        public Guid? UniversalId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "DefaultTheme")]
        public string DefaultTheme { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "BusinessCase")]
        public BusinessCase BusinessCase { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppAccess")]
        public IList<AppAccess> AppAccess { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppFavourite")]
        public IList<AppFavourite> AppFavourite { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppRunAccess")]
        public IList<AppRunAccess> AppRunAccess { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppTags")]
        public IList<AppTags> AppTags { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppVersion")]
        public IList<AppVersion> AppVersion { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Required strings are checked in the order Name, Icon, Description; only the first
            // missing one is reported.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // Icon and Description have no length rule, so empty strings pass.
            if (Icon == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Icon");
            }
            if (Description == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Description");
            }
            // The business case is validated before any collection, so its failure is reported
            // first.
            if (BusinessCase != null)
            {
                BusinessCase.Validate();
            }
            // Each access entry validates its Application, so entries pointing back at this
            // application recurse again.
            if (AppAccess != null)
            {
                foreach (var element in AppAccess)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            // Null lists and null entries are skipped in every collection here.
            if (AppFavourite != null)
            {
                foreach (var element1 in AppFavourite)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            if (AppRunAccess != null)
            {
                foreach (var element2 in AppRunAccess)
                {
                    if (element2 != null)
                    {
                        element2.Validate();
                    }
                }
            }
            if (AppTags != null)
            {
                foreach (var element3 in AppTags)
                {
                    if (element3 != null)
                    {
                        element3.Validate();
                    }
                }
            }
            // Version entries are validated last; an error in an earlier collection stops before
            // these are checked.
            if (AppVersion != null)
            {
                foreach (var element4 in AppVersion)
                {
                    if (element4 != null)
                    {
                        element4.Validate();
                    }
                }
            }
        }
    }
}
