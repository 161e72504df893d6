/*
 * Describes a notification attached to a rule, read from and written to JSON under keys that match
 * the property names. The trigger flags and the delay and repeat settings are stored as given and
 * not interpreted here; Name is the only field checked. Validate requires Name, limits it to 256
 * characters, then validates the owning Rule and each non-null NotificationTemplate. As a result,
 * validating a notification also checks the whole rule it points to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    public class RuleNotification
    {
        /// <summary>
        /// Initializes a new instance of the RuleNotification class.
        /// </summary>
        public RuleNotification()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RuleNotification class.
        /// </summary>
        public RuleNotification(string name, long? id = default(long?), long? ruleId = default(long?), System.Guid? universalId = default(System.Guid?), bool? whenGenerated = default(bool?), bool? whenResolved = default(bool?), bool? whenFalsePositive = default(bool?), bool? whenCommented = default(bool?), bool? delay = default(bool?), System.DateTime? delayBy = default(System.DateTime?), bool? repeat = default(bool?), long? repeatTimes = default(long?), bool? email = default(bool?), bool? sms = default(bool?), Rule rule = default(Rule), IList<NotificationTemplate> notificationTemplate = default(IList<NotificationTemplate>))
        {
            // Name is the only constructor parameter without a default, but passing null is still
            // accepted here; it is only rejected by Validate.
            Id = id;
            RuleId = ruleId;
            UniversalId = universalId;
            Name = name;
            WhenGenerated = whenGenerated;
            WhenResolved = whenResolved;
            WhenFalsePositive = whenFalsePositive;
            WhenCommented = whenCommented;
            Delay = delay;
            DelayBy = delayBy;
            Repeat = repeat;
            RepeatTimes = repeatTimes;
            Email = email;
            Sms = sms;
            Rule = rule;
            NotificationTemplate = notificationTemplate;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        /// <summary>
        /// RuleId and Rule describe the same parent in two ways, as a key and as a nested object,
        /// and nothing in this class keeps them consistent.
        /// </summary>
        [JsonProperty(PropertyName = "RuleId")]
        public long? RuleId { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "WhenGenerated")]
        public bool? WhenGenerated { get; set; }

        [JsonProperty(PropertyName = "WhenResolved")]
        public bool? WhenResolved { get; set; }

        [JsonProperty(PropertyName = "WhenFalsePositive")]
        public bool? WhenFalsePositive { get; set; }

        [JsonProperty(PropertyName = "WhenCommented")]
        public bool? WhenCommented { get; set; }

        [JsonProperty(PropertyName = "Delay")]
        public bool? Delay { get; set; }

        /// <summary>
        /// DelayBy is stored as a DateTime value. Delay, Repeat, RepeatTimes, Email and Sms are all
        /// independent, so a caller can, for example, set RepeatTimes while Repeat is false or null
        /// without any error.
        /// </summary>
        [JsonProperty(PropertyName = "DelayBy")]
        public System.DateTime? DelayBy { get; set; }

        [JsonProperty(PropertyName = "Repeat")]
        public bool? Repeat { get; set; }

        [JsonProperty(PropertyName = "RepeatTimes")]
        public long? RepeatTimes { get; set; }

        [JsonProperty(PropertyName = "Email")]
        public bool? Email { get; set; }

        [JsonProperty(PropertyName = "Sms")]
        public bool? Sms { get; set; }

        [JsonProperty(PropertyName = "Rule")]
        public Rule Rule { get; set; }

        [JsonProperty(PropertyName = "NotificationTemplate")]
        public IList<NotificationTemplate> NotificationTemplate { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // A Name of exactly 256 characters passes; 257 throws MaxLength carrying 256. An empty
            // string passes.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Name != null)
            {
                if (Name.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Validating the parent Rule runs Rule's full check, including every entry in its
            // RuleNotification list. A bad field on the rule or on a sibling notification
            // therefore makes this call throw as well.
            if (Rule != null)
            {
                Rule.Validate();
            }
            if (NotificationTemplate != null)
            {
                // Null templates are skipped, and the first template that fails stops the loop.
                foreach (var element in NotificationTemplate)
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
