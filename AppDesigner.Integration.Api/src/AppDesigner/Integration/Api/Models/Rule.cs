/*
 * Carries a rule record between the client and the HTTP API as JSON, with Newtonsoft.Json mapping
 * each property to a key of the same name through JsonProperty. A caller can build it with the
 * parameterless constructor and set properties, or use the full constructor, which takes six
 * required strings plus optional values. The constructor only copies its arguments; it checks
 * nothing. Validate is where the required fields and length limits are enforced. It throws a
 * ValidationException at the first failure, and only then moves on to the attached form,
 * recommendation and four child lists, calling each one's own Validate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Microsoft.Rest;
using Microsoft.Rest.Serialization;

namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// Every scalar property is nullable, so a key absent from the JSON comes back as null rather
    /// than 0 or false. Callers can therefore tell "not sent" apart from a real zero or false.
    /// </summary>
    public class Rule
    {
        /// <summary>
        /// Initializes a new instance of the Rule class.
        /// </summary>
        public Rule()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Rule class.
        /// </summary>
        public Rule(string name, string icon, string filter, string title, string description, string actionDescriptionTemplate, long? id = default(long?), long? recommendationId = default(long?), long? recommendationVersion = default(long?), double? impactVal = default(double?), string impactUnits = default(string), bool? autoResolve = default(bool?), int? recurrence = default(int?), bool? enableInstructions = default(bool?), string instructions = default(string), bool? enableFields = default(bool?), bool? enableResources = default(bool?), string impactPrefix = default(string), double? executionOrder = default(double?), string priority = default(string), bool? logAllData = default(bool?), long? formVersion = default(long?), System.Guid? universalId = default(System.Guid?), long? formId = default(long?), bool? isSoftDeleted = default(bool?), FormVersion form = default(FormVersion), RecommendationVersion recommendation = default(RecommendationVersion), IList<Field> field = default(IList<Field>), IList<RecommendationAlert> recommendationAlert = default(IList<RecommendationAlert>), IList<Resource> resource = default(IList<Resource>), IList<RuleNotification> ruleNotification = default(IList<RuleNotification>))
        {
            // No checks happen here, so a rule built with null for a required string such as Name
            // is accepted and only rejected once Validate runs.
            Id = id;
            RecommendationId = recommendationId;
            RecommendationVersion = recommendationVersion;
            Name = name;
            Icon = icon;
            Filter = filter;
            Title = title;
            Description = description;
            ImpactVal = impactVal;
            ImpactUnits = impactUnits;
            AutoResolve = autoResolve;
            Recurrence = recurrence;
            EnableInstructions = enableInstructions;
            Instructions = instructions;
            EnableFields = enableFields;
            ActionDescriptionTemplate = actionDescriptionTemplate;
            EnableResources = enableResources;
            ImpactPrefix = impactPrefix;
            ExecutionOrder = executionOrder;
            Priority = priority;
            LogAllData = logAllData;
            // The scalar FormVersion holds a number, while Form below holds an object of the
            // FormVersion model type. They are separate values, and this class does not keep them
            // consistent with each other or with FormId.
            FormVersion = formVersion;
            UniversalId = universalId;
            FormId = formId;
            IsSoftDeleted = isSoftDeleted;
            // Form, Recommendation and the four lists are stored as the references passed in, so
            // changes the caller later makes to those objects or lists are seen through this rule.
            Form = form;
            Recommendation = recommendation;
            Field = field;
            RecommendationAlert = recommendationAlert;
            Resource = resource;
            RuleNotification = ruleNotification;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "RecommendationId")]
        public long? RecommendationId { get; set; }

        /// <summary>
        /// RecommendationVersion here is a number, while Recommendation holds an object of the
        /// RecommendationVersion model type; nothing here checks that it matches RecommendationId
        /// or that object.
        /// </summary>
        [JsonProperty(PropertyName = "RecommendationVersion")]
        public long? RecommendationVersion { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Icon")]
        public string Icon { get; set; }

        [JsonProperty(PropertyName = "Filter")]
        public string Filter { get; set; }

        [JsonProperty(PropertyName = "Title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "ImpactVal")]
        public double? ImpactVal { get; set; }

        [JsonProperty(PropertyName = "ImpactUnits")]
        public string ImpactUnits { get; set; }

        [JsonProperty(PropertyName = "AutoResolve")]
        public bool? AutoResolve { get; set; }

        [JsonProperty(PropertyName = "Recurrence")]
        public int? Recurrence { get; set; }

        [JsonProperty(PropertyName = "EnableInstructions")]
        public bool? EnableInstructions { get; set; }

        [JsonProperty(PropertyName = "Instructions")]
        public string Instructions { get; set; }

        [JsonProperty(PropertyName = "EnableFields")]
        public bool? EnableFields { get; set; }

        [JsonProperty(PropertyName = "ActionDescriptionTemplate")]
        public string ActionDescriptionTemplate { get; set; }

        [JsonProperty(PropertyName = "EnableResources")]
        public bool? EnableResources { get; set; }

        [JsonProperty(PropertyName = "ImpactPrefix")]
        public string ImpactPrefix { get; set; }

        [JsonProperty(PropertyName = "ExecutionOrder")]
        public double? ExecutionOrder { get; set; }

        [JsonProperty(PropertyName = "Priority")]
        public string Priority { get; set; }

        [JsonProperty(PropertyName = "LogAllData")]
        public bool? LogAllData { get; set; }

        [JsonProperty(PropertyName = "FormVersion")]
        public long? FormVersion { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [JsonProperty(PropertyName = "FormId")]
        public long? FormId { get; set; }

        [JsonProperty(PropertyName = "IsSoftDeleted")]
        public bool? IsSoftDeleted { get; set; }

        [JsonProperty(PropertyName = "Form")]
        public FormVersion Form { get; set; }

        [JsonProperty(PropertyName = "Recommendation")]
        public RecommendationVersion Recommendation { get; set; }

        [JsonProperty(PropertyName = "Field")]
        public IList<Field> Field { get; set; }

        [JsonProperty(PropertyName = "RecommendationAlert")]
        public IList<RecommendationAlert> RecommendationAlert { get; set; }

        [JsonProperty(PropertyName = "Resource")]
        public IList<Resource> Resource { get; set; }

        [JsonProperty(PropertyName = "RuleNotification")]
        public IList<RuleNotification> RuleNotification { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The six required strings are null-checked first, in the order of the constructor's
            // required parameters. A rule missing both Name and Title therefore reports Name.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Icon == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Icon");
            }
            if (Filter == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Filter");
            }
            if (Title == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Title");
            }
            if (Description == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Description");
            }
            if (ActionDescriptionTemplate == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "ActionDescriptionTemplate");
            }
            if (Name != null)
            {
                // Name may be at most 416 characters: 416 passes, and 417 throws MaxLength with
                // the limit 416 attached. An empty string passes, because only null is rejected
                // above.
                if (Name.Length > 416)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 416);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // ImpactUnits and ImpactPrefix are optional, so null skips their checks. When set,
            // each is capped at 10 characters, so an 11-character unit such as "kilograms!" plus
            // one more letter throws MaxLength.
            if (ImpactUnits != null)
            {
                if (ImpactUnits.Length > 10)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "ImpactUnits", 10);
                }
                if (ImpactUnits.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "ImpactUnits", 0);
                }
            }
            if (ImpactPrefix != null)
            {
                if (ImpactPrefix.Length > 10)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "ImpactPrefix", 10);
                }
                if (ImpactPrefix.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "ImpactPrefix", 0);
                }
            }
            // Nested objects are only examined after every check on this rule's own fields has
            // passed. A null reference or a null list is skipped rather than treated as an error.
            if (Form != null)
            {
                Form.Validate();
            }
            if (Recommendation != null)
            {
                Recommendation.Validate();
            }
            if (Field != null)
            {
                // Null entries inside a list are skipped. Non-null elements are validated in list
                // order, and the first one that throws stops the whole method, so later elements
                // and later lists go unchecked.
                foreach (var element in Field)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (RecommendationAlert != null)
            {
                foreach (var element1 in RecommendationAlert)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            if (Resource != null)
            {
                foreach (var element2 in Resource)
                {
                    if (element2 != null)
                    {
                        element2.Validate();
                    }
                }
            }
            if (RuleNotification != null)
            {
                foreach (var element3 in RuleNotification)
                {
                    if (element3 != null)
                    {
                        element3.Validate();
                    }
                }
            }
        }
    }
}
