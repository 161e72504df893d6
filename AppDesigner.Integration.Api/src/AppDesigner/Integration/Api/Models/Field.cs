/*
 * Models a named field attached to a rule, with Required and read-only flags and the values
 * recorded for it. JSON keys equal the property names, except ReadOnlyProperty, which is sent as
 * "ReadOnly". Validate requires Name and caps it at 256 characters. It then validates the Rule
 * when set and each non-null FieldValue, whose own Validate checks its Field in turn.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class Field
    {
        /// <summary>
        /// Initializes a new instance of the Field class.
        /// </summary>
        public Field() { }

        /// <summary>
        /// Initializes a new instance of the Field class.
        /// </summary>
        public Field(string name, long? id = default(long?), long? ruleId = default(long?), bool? required = default(bool?), bool? readOnlyProperty = default(bool?), Rule rule = default(Rule), IList<FieldValue> fieldValue = default(IList<FieldValue>))
        {
            Id = id;
            RuleId = ruleId;
            Name = name;
            Required = required;
            ReadOnlyProperty = readOnlyProperty;
            Rule = rule;
            FieldValue = fieldValue;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        /// <summary>
        /// RuleId and Rule are set separately, and nothing here checks that they refer to the same
        /// rule.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "RuleId")]
        public long? RuleId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Required and ReadOnlyProperty are nullable, so an absent flag stays null instead of
        /// false. Validate does not read either flag, and Required does not make Value mandatory in
        /// FieldValue.Validate.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Required")]
        public bool? Required { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ReadOnly")]
        public bool? ReadOnlyProperty { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Rule")]
        public Rule Rule { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FieldValue")]
        public IList<FieldValue> FieldValue { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (Name == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Name");
            }
            // A 256-character Name passes, and 257 characters throw MaxLength with 256 as the
            // limit.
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
            if (Rule != null)
            {
                Rule.Validate();
            }
            if (FieldValue != null)
            {
                foreach (var element in FieldValue)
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
