/*
 * Describes a template for a RuleNotification: the channel, trigger, template text and
 * placeholders, linked by NotificationId and optionally by the nested object. Validate checks none
 * of this object's own fields. It only forwards to the nested notification's Validate when that
 * object is set, so a template with every string null still passes.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class NotificationTemplate
    {
        /// <summary>
        /// Initializes a new instance of the NotificationTemplate class.
        /// </summary>
        public NotificationTemplate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the NotificationTemplate class.
        /// </summary>
        public NotificationTemplate(long? id = default(long?), long? notificationId = default(long?), string channel = default(string), string trigger = default(string), string template = default(string), string placeholders = default(string), RuleNotification notification = default(RuleNotification))
            
        {
            // All parameters are optional, and the constructor assigns them unchanged, leaving any
            // checks to Validate.
            Id = id;
            NotificationId = notificationId;
            Channel = channel;
            Trigger = trigger;
            Template = template;
            Placeholders = placeholders;
            Notification = notification;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "NotificationId")]
        public long? NotificationId { get; set; }

        [JsonProperty(PropertyName = "Channel")]
        public string Channel { get; set; }

        [JsonProperty(PropertyName = "Trigger")]
        public string Trigger { get; set; }

        [JsonProperty(PropertyName = "Template")]
        public string Template { get; set; }

        /// <summary>
        /// Placeholders is one string, not a list. Any structure inside it is left to the code that
        /// reads it.
        /// </summary>
        [JsonProperty(PropertyName = "Placeholders")]
        public string Placeholders { get; set; }

        [JsonProperty(PropertyName = "Notification")]
        public RuleNotification Notification { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // This is the only check, and it runs only when Notification is non-null. Any failure
            // therefore comes from RuleNotification's own rules.
            if (Notification != null)
            {
                Notification.Validate();
            }
        }
    }
}
