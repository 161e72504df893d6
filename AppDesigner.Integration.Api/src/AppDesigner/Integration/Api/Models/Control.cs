/*
 * Represents one control within a form version: its display strings (Name, Caption, Type, Config),
 * flags, an Index, the FormVersion it belongs to and the values recorded against it.
 * Newtonsoft.Json serialises each property under its own name, except ReadOnlyProperty, which
 * travels as "ReadOnly". Validate requires Name and Caption and caps both at 256 characters. It
 * then validates the Form reference and each non-null ControlValue, and ControlValue.Validate in
 * turn validates its Control when that is set.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class Control
    {
        /// <summary>
        /// Initializes a new instance of the Control class.
        /// </summary>
        public Control() { }

        /// <summary>
        /// Initializes a new instance of the Control class.
        /// </summary>
        public Control(string name, string caption, long? id = default(long?), long? formVersion = default(long?), string type = default(string), bool? required = default(bool?), bool? readOnlyProperty = default(bool?), string config = default(string), double? index = default(double?), long? formId = default(long?), FormVersion form = default(FormVersion), IList<ControlValue> controlValue = default(IList<ControlValue>))
        {
            // name and caption are the constructor's only required parameters, matching the two
            // strings Validate rejects when null. The readOnlyProperty argument fills
            // ReadOnlyProperty.
            Id = id;
            FormVersion = formVersion;
            Name = name;
            Caption = caption;
            Type = type;
            Required = required;
            ReadOnlyProperty = readOnlyProperty;
            Config = config;
            Index = index;
            FormId = formId;
            Form = form;
            ControlValue = controlValue;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        /// <summary>
        /// FormVersion here is a plain long, while Form holds a FormVersion object. The two are set
        /// independently, and nothing here keeps them in agreement.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "FormVersion")]
        public long? FormVersion { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Caption")]
        public string Caption { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Required")]
        public bool? Required { get; set; }

        /// <summary>
        /// The JSON key is "ReadOnly" while the property is named ReadOnlyProperty, so payloads
        /// must use the "ReadOnly" key for this flag to bind.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ReadOnly")]
        public bool? ReadOnlyProperty { get; set; }

        /// <summary>
        /// Config is a free-form string with no length cap or format check in Validate.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Config")]
        public string Config { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Index")]
        public double? Index { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FormId")]
        public long? FormId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Form")]
        public FormVersion Form { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ControlValue")]
        public IList<ControlValue> ControlValue { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Both null checks run before either length check. A control with a 300-character Name
            // and a null Caption therefore reports Caption, not the long Name.
            if (Name == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Name");
            }
            if (Caption == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Caption");
            }
            if (Name != null)
            {
                if (Name.Length > 256)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Name", 0);
                }
            }
            // Caption has the same inclusive 256-character cap as Name: 256 characters pass, and
            // 257 throw MaxLength.
            if (Caption != null)
            {
                if (Caption.Length > 256)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Caption", 256);
                }
                if (Caption.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Caption", 0);
                }
            }
            // Form is validated before the values list, so a fault in the form version is reported
            // ahead of any fault in a value.
            if (Form != null)
            {
                Form.Validate();
            }
            if (ControlValue != null)
            {
                foreach (var element in ControlValue)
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
