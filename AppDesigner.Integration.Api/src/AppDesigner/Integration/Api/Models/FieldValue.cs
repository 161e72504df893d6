/*
 * Holds one recorded value for a field, linked by FieldId and AlertId and by optional Alert and
 * Field objects, with a LastModified time. Validate adds no rules of its own. It validates Alert
 * and then Field when each is set, so a FieldValue with all members null passes.
 */
using System;

namespace AppDesigner.Integration.Api.Models
{
    public class FieldValue
    {
        /// <summary>
        /// Initializes a new instance of the FieldValue class.
        /// </summary>
        public FieldValue() { }

        /// <summary>
        /// Initializes a new instance of the FieldValue class.
        /// </summary>
        public FieldValue(long? fieldId = default(long?), long? alertId = default(long?), string value = default(string), DateTime? lastModified = default(DateTime?), RecommendationAlert alert = default(RecommendationAlert), Field field = default(Field))
        {
            FieldId = fieldId;
            AlertId = alertId;
            Value = value;
            LastModified = lastModified;
            Alert = alert;
            Field = field;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FieldId")]
        public long? FieldId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "AlertId")]
        public long? AlertId { get; set; }

        /// <summary>
        /// Value has no length or null check, so an empty or null value is accepted.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "LastModified")]
        public DateTime? LastModified { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Alert")]
        public RecommendationAlert Alert { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Field")]
        public Field Field { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Alert is checked before Field, so any failure raised by Alert.Validate surfaces
            // before Field is looked at.
            if (Alert != null)
            {
                Alert.Validate();
            }
            if (Field != null)
            {
                Field.Validate();
            }
        }
    }
}
