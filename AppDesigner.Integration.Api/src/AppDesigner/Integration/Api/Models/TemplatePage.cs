/*
 * Holds one page of a template: its html, css, styles, assets and schema text, plus a theme, a
 * landing-page flag and a link to its parent, exchanged as JSON. Six strings are required and are
 * passed positionally to the full constructor in the order name, html, css, styles, assets,
 * schema; the remaining parameters are optional. Validate rejects a null in any of the six, limits
 * Name to 512 characters, and then validates the parent Template when one is attached.
 */
using System;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class TemplatePage
    {
        /// <summary>
        /// Initializes a new instance of the TemplatePage class.
        /// </summary>
        public TemplatePage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the TemplatePage class.
        /// </summary>
        public TemplatePage(string name, string html, string css, string styles, string assets, string schema, long? id = default(long?), bool? landingPage = default(bool?), long? templateId = default(long?), string theme = default(string), System.Guid? universalId = default(System.Guid?), Template template = default(Template))
        {
            // Assignment order differs from parameter order, but each property is set once from
            // its own argument, so the order has no effect.
            Id = id;
            Name = name;
            // LandingPage is a nullable flag, and this class does not check how many pages of one
            // template set it.
            LandingPage = landingPage;
            Html = html;
            Css = css;
            Styles = styles;
            Assets = assets;
            Schema = schema;
            TemplateId = templateId;
            Theme = theme;
            UniversalId = universalId;
            Template = template;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "LandingPage")]
        public bool? LandingPage { get; set; }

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

        /// <summary>
        /// TemplateId and Template both refer to the parent, but they are independent values that
        /// nothing here keeps in step.
        /// </summary>
        [JsonProperty(PropertyName = "TemplateId")]
        public long? TemplateId { get; set; }

        [JsonProperty(PropertyName = "Theme")]
        public string Theme { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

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
            // The six null checks run in the order Name, Html, Css, Styles, Assets, Schema, so a
            // page missing both Css and Schema reports Css.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // Only null is rejected: empty strings pass, and Html, Css, Styles, Assets and Schema
            // have no length limit.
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
            if (Name != null)
            {
                // A 512-character Name passes, and 513 throws MaxLength with the limit 512.
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Validating the parent runs Template's full check, including its TemplatePage list,
            // so an error in a sibling page makes this call throw too.
            if (Template != null)
            {
                Template.Validate();
            }
        }
    }
}
