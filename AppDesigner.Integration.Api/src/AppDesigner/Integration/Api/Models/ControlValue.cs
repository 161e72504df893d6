/*
 * Records a value given for a control, linked by ControlId and AlertId, with the time it was last
 * changed. Value is an unchecked string. Validate only descends into the Alert and Control objects
 * when they are present, so a ControlValue with every member null passes.
 */
using System;

namespace AppDesigner.Integration.Api.Models
{
    public class ControlValue
    {
        /// <summary>
        /// Initializes a new instance of the ControlValue class.
        /// </summary>
        public ControlValue() { }

        /// <summary>
        /// Initializes a new instance of the ControlValue class.
        /// </summary>
        public ControlValue(long? controlId = default(long?), long? alertId = default(long?), string value = default(string), DateTime? lastModified = default(DateTime?), RecommendationAlert alert = default(RecommendationAlert), Control control = default(Control))
        {
            ControlId = controlId;
            AlertId = alertId;
            Value = value;
            LastModified = lastModified;
            Alert = alert;
            Control = control;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ControlId")]
        public long? ControlId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "AlertId")]
        public long? AlertId { get; set; }

        /// <summary>
        /// Value is stored as text whatever the control's Type, and Validate puts no length limit
        /// on it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "LastModified")]
        public DateTime? LastModified { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Alert")]
        public RecommendationAlert Alert { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Control")]
        public Control Control { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only the nested objects are checked. ControlId and AlertId are never compared with
            // Alert and Control, so mismatched ids pass Validate.
            if (Alert != null)
            {
                Alert.Validate();
            }
            if (Control != null)
            {
                Control.Validate();
            }
        }
    }
}
