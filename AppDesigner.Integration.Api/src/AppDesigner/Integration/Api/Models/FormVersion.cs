/*
 * Ties a major and a minor version number to a form and holds the controls and rules defined for
 * that version. It has no required members. Validate only validates the Form when set, then each
 * non-null Control and each non-null Rule, in that order.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class FormVersion
    {
        /// <summary>
        /// Initializes a new instance of the FormVersion class.
        /// </summary>
        public FormVersion() { }

        /// <summary>
        /// Initializes a new instance of the FormVersion class.
        /// </summary>
        public FormVersion(long? version = default(long?), long? minorVersion = default(long?), long? formId = default(long?), Form form = default(Form), IList<Control> control = default(IList<Control>), IList<Rule> rule = default(IList<Rule>))
        {
            // Every constructor parameter is optional and defaults to null.
            Version = version;
            MinorVersion = minorVersion;
            FormId = formId;
            Form = form;
            Control = control;
            Rule = rule;
        }

        /// <summary>
        /// Version and MinorVersion are nullable longs with no ordering or range rule, and Validate
        /// does not read them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Version")]
        public long? Version { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "MinorVersion")]
        public long? MinorVersion { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FormId")]
        public long? FormId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Form")]
        public Form Form { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Control")]
        public IList<Control> Control { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Rule")]
        public IList<Rule> Rule { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (Form != null)
            {
                Form.Validate();
            }
            // Controls are checked before rules, so a bad control is reported even when a rule is
            // also invalid. Each Control's own Validate calls Validate on its Form, which is a
            // FormVersion.
            if (Control != null)
            {
                foreach (var element in Control)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (Rule != null)
            {
                foreach (var element1 in Rule)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
        }
    }
}
