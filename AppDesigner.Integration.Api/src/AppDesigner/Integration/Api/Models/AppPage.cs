/*
 * Holds one page record as it is exchanged in JSON: its markup and styling strings, keys that tie
 * it to an application version, per-device integer and flag settings, and child lists of
 * integrations, parameters and variables. Newtonsoft.Json maps each property to the JSON key named
 * in its JsonProperty attribute. Neither constructor checks anything, so a page is only checked
 * when Validate is called. Validate first checks the six required strings and the Name length on
 * this object. It then walks into the linked AppVersion and each non-null entry of the three
 * lists, and stops at the first ValidationException.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;
    using System.Collections.Generic;

    public class AppPage
    {
        /// <summary>
        /// Initializes a new instance of the AppPage class.
        /// </summary>
        public AppPage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AppPage class.
        /// </summary>
        public AppPage(string name, string html, string css, string styles, string assets, string schema, long? id = default(long?), long? applicationId = default(long?), int? applicationVersion = default(int?), string theme = default(string), System.Guid? universalId = default(System.Guid?), bool? landingPage = default(bool?), int? mobilePortrait = default(int?), int? mobileLandscape = default(int?), int? tabletPortrait = default(int?), int? tabletLandscape = default(int?), int? desktop = default(int?), bool? mobilePortraitSelected = default(bool?), bool? mobileLandscapeSelected = default(bool?), bool? tabletPortraitSelected = default(bool?), bool? tabletLandscapeSelected = default(bool?), bool? desktopSelected = default(bool?), bool? desktopLargeSelected = default(bool?), AppVersion application = default(AppVersion), System.Collections.Generic.IList<Integration> integration = default(System.Collections.Generic.IList<Integration>), System.Collections.Generic.IList<PageParameter> pageParameter = default(System.Collections.Generic.IList<PageParameter>), System.Collections.Generic.IList<PageVariable> pageVariable = default(System.Collections.Generic.IList<PageVariable>))
        {
            // The six strings without defaults (name, html, css, styles, assets, schema) come
            // first in the parameter list and are the ones Validate rejects when null. The
            // constructor still stores null for them, so a page built here can pass construction
            // and fail Validate later.
            Id = id;
            Name = name;
            Html = html;
            Css = css;
            Styles = styles;
            Assets = assets;
            Schema = schema;
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            Theme = theme;
            UniversalId = universalId;
            LandingPage = landingPage;
            MobilePortrait = mobilePortrait;
            MobileLandscape = mobileLandscape;
            TabletPortrait = tabletPortrait;
            TabletLandscape = tabletLandscape;
            Desktop = desktop;
            MobilePortraitSelected = mobilePortraitSelected;
            MobileLandscapeSelected = mobileLandscapeSelected;
            TabletPortraitSelected = tabletPortraitSelected;
            TabletLandscapeSelected = tabletLandscapeSelected;
            DesktopSelected = desktopSelected;
            DesktopLargeSelected = desktopLargeSelected;
            // The linked version and the three lists are stored by reference. Later changes the
            // caller makes to a passed list show through this page.
            Application = application;
            Integration = integration;
            PageParameter = pageParameter;
            PageVariable = pageVariable;
        }

        /// <summary>
        /// Id, ApplicationId and ApplicationVersion are nullable and no rule here requires them, so
        /// a page can be built or read from JSON without any of its keys.
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Html")]
        public string Html { get; set; }

        [JsonProperty(PropertyName = "Css")]
        public string Css { get; set; }

        [JsonProperty(PropertyName = "Styles")]
        public string Styles { get; set; }

        [JsonProperty(PropertyName = "Assets")]
        public string Assets { get; set; }

        [JsonProperty(PropertyName = "Schema")]
        public string Schema { get; set; }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "ApplicationVersion")]
        public int? ApplicationVersion { get; set; }

        [JsonProperty(PropertyName = "Theme")]
        public string Theme { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [JsonProperty(PropertyName = "LandingPage")]
        public bool? LandingPage { get; set; }

        /// <summary>
        /// The five integer device values and the six Selected flags are all nullable and Validate
        /// never looks at them, so any value, including null or a negative number, passes.
        /// </summary>
        [JsonProperty(PropertyName = "MobilePortrait")]
        public int? MobilePortrait { get; set; }

        [JsonProperty(PropertyName = "MobileLandscape")]
        public int? MobileLandscape { get; set; }

        [JsonProperty(PropertyName = "TabletPortrait")]
        public int? TabletPortrait { get; set; }

        [JsonProperty(PropertyName = "TabletLandscape")]
        public int? TabletLandscape { get; set; }

        [JsonProperty(PropertyName = "Desktop")]
        public int? Desktop { get; set; }

        [JsonProperty(PropertyName = "MobilePortraitSelected")]
        public bool? MobilePortraitSelected { get; set; }

        [JsonProperty(PropertyName = "MobileLandscapeSelected")]
        public bool? MobileLandscapeSelected { get; set; }

        [JsonProperty(PropertyName = "TabletPortraitSelected")]
        public bool? TabletPortraitSelected { get; set; }

        [JsonProperty(PropertyName = "TabletLandscapeSelected")]
        public bool? TabletLandscapeSelected { get; set; }

        [JsonProperty(PropertyName = "DesktopSelected")]
        public bool? DesktopSelected { get; set; }

        [JsonProperty(PropertyName = "DesktopLargeSelected")]
        public bool? DesktopLargeSelected { get; set; }

        /// <summary>
        /// This is typed as AppVersion rather than Application. Validating it runs the version's
        /// checks, which in turn descend into that version's own page list.
        /// </summary>
        [JsonProperty(PropertyName = "Application")]
        public AppVersion Application { get; set; }

        [JsonProperty(PropertyName = "Integration")]
        public System.Collections.Generic.IList<Integration> Integration { get; set; }

        [JsonProperty(PropertyName = "PageParameter")]
        public System.Collections.Generic.IList<PageParameter> PageParameter { get; set; }

        [JsonProperty(PropertyName = "PageVariable")]
        public System.Collections.Generic.IList<PageVariable> PageVariable { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The null checks run in the order written and the first failure throws, so a page
            // missing both Name and Css reports only Name. An empty string is not null and passes
            // these checks.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Html == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Html");
            }
            if (Css == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Css");
            }
            if (Styles == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Styles");
            }
            if (Assets == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Assets");
            }
            if (Schema == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Schema");
            }
            // Name may be at most 416 characters as counted by string.Length. A 416-character name
            // passes; a 417-character name throws MaxLength carrying the limit 416.
            if (Name != null)
            {
                if (Name.Length > 416)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 416);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Nested checks run only after every rule on this page has passed. A null Application
            // or a null list is allowed and skipped.
            if (Application != null)
            {
                Application.Validate();
            }
            if (Integration != null)
            {
                // Null entries in a list are skipped rather than rejected. Each other entry runs
                // its own Validate, and any exception it throws leaves this method uncaught.
                foreach (var element in Integration)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (PageParameter != null)
            {
                foreach (var element1 in PageParameter)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            if (PageVariable != null)
            {
                foreach (var element2 in PageVariable)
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
