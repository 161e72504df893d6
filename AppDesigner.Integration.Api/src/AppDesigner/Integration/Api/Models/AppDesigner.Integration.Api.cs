namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Data integration bound to an entity and optionally to a page and a connection. It carries
    /// its expressions and operations as child lists. Validate enforces the required Name and
    /// EntityId fields and then descends into the children.
    /// </summary>
    public class Integration
    {
        /// <summary>
        /// Initializes a new instance of the Integration class.
        /// </summary>
        public Integration()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Integration class.
        /// </summary>
        public Integration(string name, string entityId, long? id = default(long?), long? pageId = default(long?), long? connectionId = default(long?), bool? isLive = default(bool?), string primaryKey = default(string), Connection connection = default(Connection), AppPage page = default(AppPage), IList<IntegrationExpression> integrationExpression = default(IList<IntegrationExpression>), IList<Operation> operation = default(IList<Operation>))
            
        {
            Id = id;
            PageId = pageId;
            Name = name;
            EntityId = entityId;
            ConnectionId = connectionId;
            IsLive = isLive;
            PrimaryKey = primaryKey;
            Connection = connection;
            Page = page;
            IntegrationExpression = integrationExpression;
            Operation = operation;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "ConnectionId")]
        public long? ConnectionId { get; set; }

        [JsonProperty(PropertyName = "IsLive")]
        public bool? IsLive { get; set; }

        [JsonProperty(PropertyName = "PrimaryKey")]
        public string PrimaryKey { get; set; }

        [JsonProperty(PropertyName = "Connection")]
        public Connection Connection { get; set; }

        [JsonProperty(PropertyName = "Page")]
        public AppPage Page { get; set; }

        [JsonProperty(PropertyName = "IntegrationExpression")]
        public IList<IntegrationExpression> IntegrationExpression { get; set; }

        [JsonProperty(PropertyName = "Operation")]
        public IList<Operation> Operation { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name and EntityId are the two required fields, so they are checked for null before
            // any length rule runs. The first failure throws, and later checks never run.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (EntityId == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "EntityId");
            }
            if (Name != null)
            {
                // The Name limit here is 416 characters. IntegrationExpression allows 256 and
                // Operation allows 512, so moving a name between these types can pass one check
                // and fail another.
                if (Name.Length > 416)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 416);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Re-checking for null is harmless after the throw above. Length rules apply only to
            // fields that are present.
            if (EntityId != null)
            {
                // EntityId may be up to 512 characters. A 513-character id throws MaxLength with
                // 512 as the limit.
                if (EntityId.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "EntityId", 512);
                }
                if (EntityId.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "EntityId", 0);
                }
            }
            // PrimaryKey is optional. Null skips the check, and a set value may be up to 1024
            // characters.
            if (PrimaryKey != null)
            {
                if (PrimaryKey.Length > 1024)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "PrimaryKey", 1024);
                }
                if (PrimaryKey.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "PrimaryKey", 0);
                }
            }
            // Nested objects are validated only when present. A missing Connection or Page is
            // accepted here.
            if (Connection != null)
            {
                Connection.Validate();
            }
            if (Page != null)
            {
                Page.Validate();
            }
            // A null list or an empty list passes. Null entries inside the list are skipped rather
            // than rejected.
            if (IntegrationExpression != null)
            {
                // Each expression's Validate also follows its own Integration reference. If that
                // reference points back to this object, validation walks the same graph again, and
                // nothing here records which objects were already visited.
                foreach (var element in IntegrationExpression)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            // Each Operation validates its own Integration reference in the same way, so
            // back-references lead to repeated descent.
            if (Operation != null)
            {
                foreach (var element in Operation)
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
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Active and resolved counts for one recommendation on one entity. This class has no Validate
    /// method, so any values are accepted.
    /// </summary>
    public class IntegrationCountRecommendation
    {
        /// <summary>
        /// Initializes a new instance of the IntegrationCountRecommendation
        /// class.
        /// </summary>
        public IntegrationCountRecommendation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IntegrationCountRecommendation
        /// class.
        /// </summary>
        public IntegrationCountRecommendation(string entityId = default(string), long? recommendationId = default(long?), int? active = default(int?), int? resolved = default(int?))
            
        {
            EntityId = entityId;
            RecommendationId = recommendationId;
            Active = active;
            Resolved = resolved;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "RecommendationId")]
        public long? RecommendationId { get; set; }

        [JsonProperty(PropertyName = "Active")]
        public int? Active { get; set; }

        [JsonProperty(PropertyName = "Resolved")]
        public int? Resolved { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Named expression that belongs to an Integration. The Integration property allows navigation
    /// back to the parent and is validated when set.
    /// </summary>
    public class IntegrationExpression
    {
        /// <summary>
        /// Initializes a new instance of the IntegrationExpression class.
        /// </summary>
        public IntegrationExpression()
        {
        }

        /// <summary>
        /// Initializes a new instance of the IntegrationExpression class.
        /// </summary>
        public IntegrationExpression(string name, string expression, long? id = default(long?), string type = default(string), long? integrationId = default(long?), long? pageId = default(long?), Integration integration = default(Integration))
            
        {
            Id = id;
            Name = name;
            Type = type;
            Expression = expression;
            IntegrationId = integrationId;
            PageId = pageId;
            Integration = integration;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Expression")]
        public string Expression { get; set; }

        [JsonProperty(PropertyName = "IntegrationId")]
        public long? IntegrationId { get; set; }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Integration")]
        public Integration Integration { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name and Expression are required. Type, PageId and the ids are never checked.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // Expression has no length limit here, only the null check.
            if (Expression == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Expression");
            }
            if (Name != null)
            {
                // Expression names are limited to 256 characters, tighter than the 416 allowed on
                // Integration.Name.
                if (Name.Length > 256)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // This validates the parent Integration. When that parent lists this expression, its
            // Validate calls back into this method.
            if (Integration != null)
            {
                Integration.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Pairs a temporary key with the real key assigned for an entity type. Both values are untyped
    /// objects, so their runtime type depends on the JSON received.
    /// </summary>
    public class KeyMapping
    {
        /// <summary>
        /// Initializes a new instance of the KeyMapping class.
        /// </summary>
        public KeyMapping()
        {
        }

        /// <summary>
        /// Initializes a new instance of the KeyMapping class.
        /// </summary>
        public KeyMapping(string entityTypeName = default(string), object tempValue = default(object), object realValue = default(object))
            
        {
            EntityTypeName = entityTypeName;
            TempValue = tempValue;
            RealValue = realValue;
        }

        [JsonProperty(PropertyName = "EntityTypeName")]
        public string EntityTypeName { get; set; }

        [JsonProperty(PropertyName = "TempValue")]
        public object TempValue { get; set; }

        [JsonProperty(PropertyName = "RealValue")]
        public object RealValue { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Paged load result. Its JSON names are lower camel case, unlike the Pascal case used by the
    /// other models, so renaming the attributes breaks the wire format.
    /// </summary>
    public class LoadResult
    {
        /// <summary>
        /// Initializes a new instance of the LoadResult class.
        /// </summary>
        public LoadResult()
        {
        }

        /// <summary>
        /// Initializes a new instance of the LoadResult class.
        /// </summary>
        public LoadResult(IList<object> data = default(IList<object>), int? totalCount = default(int?), int? groupCount = default(int?), IList<object> summary = default(IList<object>))
            
        {
            Data = data;
            TotalCount = totalCount;
            GroupCount = groupCount;
            Summary = summary;
        }

        /// <summary>
        /// Data and Summary are untyped lists. Newtonsoft fills them with whatever JSON tokens the
        /// response holds.
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<object> Data { get; set; }

        /// <summary>
        /// TotalCount and GroupCount stay null when the response omits them, so a null value is not
        /// the same as zero.
        /// </summary>
        [JsonProperty(PropertyName = "totalCount")]
        public int? TotalCount { get; set; }

        [JsonProperty(PropertyName = "groupCount")]
        public int? GroupCount { get; set; }

        [JsonProperty(PropertyName = "summary")]
        public IList<object> Summary { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Subscription of a user to a resource, keyed by type and GUID. It has no Validate method, and
    /// the attached User is not checked.
    /// </summary>
    public class NotificationSubscription
    {
        /// <summary>
        /// Initializes a new instance of the NotificationSubscription class.
        /// </summary>
        public NotificationSubscription()
        {
        }

        /// <summary>
        /// Initializes a new instance of the NotificationSubscription class.
        /// </summary>
        public NotificationSubscription(long? userId = default(long?), string resourceType = default(string), System.Guid? resourceId = default(System.Guid?), User user = default(User))
            
        {
            UserId = userId;
            ResourceType = resourceType;
            ResourceId = resourceId;
            User = user;
        }

        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; set; }

        /// <summary>
        /// ResourceId is a nullable Guid. JSON that is not a valid GUID fails during
        /// deserialization, before any validation.
        /// </summary>
        [JsonProperty(PropertyName = "ResourceId")]
        public System.Guid? ResourceId { get; set; }

        [JsonProperty(PropertyName = "User")]
        public User User { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Notification template for one channel and trigger. Placeholders is a plain string, and this
    /// class does not parse it.
    /// </summary>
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
            // Template, Channel, Trigger and Placeholders have no required or length rules. Only
            // the nested notification is validated.
            if (Notification != null)
            {
                Notification.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Open alert counts for one entity. OpenAlertCount is sent separately and not computed from
    /// the high, medium and low counts.
    /// </summary>
    public class OpenAlerts
    {
        /// <summary>
        /// Initializes a new instance of the OpenAlerts class.
        /// </summary>
        public OpenAlerts()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenAlerts class.
        /// </summary>
        public OpenAlerts(string entityId = default(string), int? openAlertCount = default(int?), int? openHighCount = default(int?), int? openMedCount = default(int?), int? openLowCount = default(int?))
            
        {
            EntityId = entityId;
            OpenAlertCount = openAlertCount;
            OpenHighCount = openHighCount;
            OpenMedCount = openMedCount;
            OpenLowCount = openLowCount;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "OpenAlertCount")]
        public int? OpenAlertCount { get; set; }

        [JsonProperty(PropertyName = "OpenHighCount")]
        public int? OpenHighCount { get; set; }

        [JsonProperty(PropertyName = "OpenMedCount")]
        public int? OpenMedCount { get; set; }
        
        [JsonProperty(PropertyName = "OpenLowCount")]
        public int? OpenLowCount { get; set; }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Counts of assets by highest open alert severity. All three counts are nullable and
    /// unvalidated.
    /// </summary>
    public class OpenAlertsAggregate
    {
        /// <summary>
        /// Initializes a new instance of the OpenAlertsAggregate class.
        /// </summary>
        public OpenAlertsAggregate()
        {
        }

        /// <summary>
        /// Initializes a new instance of the OpenAlertsAggregate class.
        /// </summary>
        public OpenAlertsAggregate(int? highAssets = default(int?), int? medAssets = default(int?), int? lowAssets = default(int?))
            
        {
            HighAssets = highAssets;
            MedAssets = medAssets;
            LowAssets = lowAssets;
        }

        [JsonProperty(PropertyName = "HighAssets")]
        public int? HighAssets { get; set; }

        [JsonProperty(PropertyName = "MedAssets")]
        public int? MedAssets { get; set; }

        [JsonProperty(PropertyName = "LowAssets")]
        public int? LowAssets { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Operation attached to an integration. Index is an int and has no range check, so ordering
    /// rules are not enforced here.
    /// </summary>
    public class Operation
    {
        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public Operation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Operation class.
        /// </summary>
        public Operation(string name, string on, long? id = default(long?), long? pageId = default(long?), long? integrationId = default(long?), int? index = default(int?), string when = default(string), string filter = default(string), Integration integration = default(Integration))
            
        {
            Id = id;
            PageId = pageId;
            IntegrationId = integrationId;
            Index = index;
            Name = name;
            On = on;
            When = when;
            Filter = filter;
            Integration = integration;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "IntegrationId")]
        public long? IntegrationId { get; set; }

        [JsonProperty(PropertyName = "Index")]
        public int? Index { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "On")]
        public string On { get; set; }

        [JsonProperty(PropertyName = "When")]
        public string When { get; set; }

        [JsonProperty(PropertyName = "Filter")]
        public string Filter { get; set; }

        [JsonProperty(PropertyName = "Integration")]
        public Integration Integration { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name and On are both required. When and Filter are optional and never
            // length-checked.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (On == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "On");
            }
            if (Name != null)
            {
                // Operation names may be up to 512 characters.
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // This validates the owning Integration when set, so a parent that also lists this
            // operation is checked again from here.
            if (Integration != null)
            {
                Integration.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Parameter declared on an app page. No field is required, and Validate checks only the Name
    /// length and the nested Page.
    /// </summary>
    public class PageParameter
    {

        /// <summary>
        /// Initializes a new instance of the PageParameter class.
        /// </summary>
        public PageParameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PageParameter class.
        /// </summary>
        public PageParameter(long? pageId = default(long?), string name = default(string), string type = default(string), AppPage page = default(AppPage))
            
        {
            PageId = pageId;
            Name = name;
            Type = type;
            Page = page;
        }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Page")]
        public AppPage Page { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name is optional here, but when present it may hold at most 50 characters. A
            // 51-character name throws MaxLength with 50 as the limit.
            if (Name != null)
            {
                if (Name.Length > 50)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 50);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Page is validated only when set. A null Page passes.
            if (Page != null)
            {
                Page.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Variable declared on a page. Every field is optional, so an empty instance passes
    /// validation.
    /// </summary>
    public class PageVariable
    {
        /// <summary>
        /// Initializes a new instance of the PageVariable class.
        /// </summary>
        public PageVariable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PageVariable class.
        /// </summary>
        public PageVariable(long? pageId = default(long?), string name = default(string), string type = default(string), string mode = default(string), string value = default(string), AppPage page = default(AppPage))
            
        {
            PageId = pageId;
            Name = name;
            Type = type;
            Mode = mode;
            Value = value;
            Page = page;
        }

        [JsonProperty(PropertyName = "PageId")]
        public long? PageId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "Mode")]
        public string Mode { get; set; }

        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "Page")]
        public AppPage Page { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The same 50-character cap applies to PageVariable names. Value, Mode and Type are
            // not checked.
            if (Name != null)
            {
                if (Name.Length > 50)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 50);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // This validates the owning page when it is attached.
            if (Page != null)
            {
                Page.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Connection parameter as a name and value pair. Encrypted is carried as sent, and nothing in
    /// this class reads it or changes Value.
    /// </summary>
    public class Parameter
    {
        /// <summary>
        /// Initializes a new instance of the Parameter class.
        /// </summary>
        public Parameter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Parameter class.
        /// </summary>
        public Parameter(string value, long? connectionId = default(long?), string name = default(string), bool? encrypted = default(bool?), Connection connection = default(Connection))
            
        {
            ConnectionId = connectionId;
            Name = name;
            Value = value;
            Encrypted = encrypted;
            Connection = connection;
        }

        [JsonProperty(PropertyName = "ConnectionId")]
        public long? ConnectionId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "Value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "Encrypted")]
        public bool? Encrypted { get; set; }

        [JsonProperty(PropertyName = "Connection")]
        public Connection Connection { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Value is the only required field. Name is optional, but when set it is capped at 512
            // characters.
            if (Value == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Value");
            }
            // An empty Name passes, since the only bound is the upper one.
            if (Name != null)
            {
                if (Name.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // This validates the owning Connection when set.
            if (Connection != null)
            {
                Connection.Validate();
            }
        }
    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Alert counts for one entity over a period. Every count has a matching value for the previous
    /// period.
    /// </summary>
    public class PeriodAlertMetrics
    {
        /// <summary>
        /// Initializes a new instance of the PeriodAlertMetrics class.
        /// </summary>
        public PeriodAlertMetrics()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PeriodAlertMetrics class.
        /// </summary>
        public PeriodAlertMetrics(string entityId = default(string), int? generatedHigh = default(int?), int? generatedMed = default(int?), int? generatedLow = default(int?), int? resolved = default(int?), int? resolvedHigh = default(int?), int? resolvedMed = default(int?), int? resolvedLow = default(int?), int? autoResolved = default(int?), int? falsePositives = default(int?), int? generatedHighLast = default(int?), int? generatedMedLast = default(int?), int? generatedLowLast = default(int?), int? resolvedLast = default(int?), int? resolvedHighLast = default(int?), int? resolvedMedLast = default(int?), int? resolvedLowLast = default(int?), int? autoResolvedLast = default(int?), int? falsePositivesLast = default(int?))
            
        {
            EntityId = entityId;
            GeneratedHigh = generatedHigh;
            GeneratedMed = generatedMed;
            GeneratedLow = generatedLow;
            Resolved = resolved;
            ResolvedHigh = resolvedHigh;
            ResolvedMed = resolvedMed;
            ResolvedLow = resolvedLow;
            AutoResolved = autoResolved;
            FalsePositives = falsePositives;
            GeneratedHighLast = generatedHighLast;
            GeneratedMedLast = generatedMedLast;
            GeneratedLowLast = generatedLowLast;
            ResolvedLast = resolvedLast;
            ResolvedHighLast = resolvedHighLast;
            ResolvedMedLast = resolvedMedLast;
            ResolvedLowLast = resolvedLowLast;
            AutoResolvedLast = autoResolvedLast;
            FalsePositivesLast = falsePositivesLast;
        }

        [JsonProperty(PropertyName = "EntityId")]
        public string EntityId { get; set; }

        [JsonProperty(PropertyName = "GeneratedHigh")]
        public int? GeneratedHigh { get; set; }

        [JsonProperty(PropertyName = "GeneratedMed")]
        public int? GeneratedMed { get; set; }

        [JsonProperty(PropertyName = "GeneratedLow")]
        public int? GeneratedLow { get; set; }

        /// <summary>
        /// Resolved is kept as its own field and is not summed from the severity counts. For
        /// example, ResolvedHigh 2, ResolvedMed 3 and ResolvedLow 1 are not reconciled with
        /// Resolved here.
        /// </summary>
        [JsonProperty(PropertyName = "Resolved")]
        public int? Resolved { get; set; }

        [JsonProperty(PropertyName = "ResolvedHigh")]
        public int? ResolvedHigh { get; set; }

        [JsonProperty(PropertyName = "ResolvedMed")]
        public int? ResolvedMed { get; set; }

        [JsonProperty(PropertyName = "ResolvedLow")]
        public int? ResolvedLow { get; set; }

        [JsonProperty(PropertyName = "AutoResolved")]
        public int? AutoResolved { get; set; }

        [JsonProperty(PropertyName = "FalsePositives")]
        public int? FalsePositives { get; set; }

        /// <summary>
        /// The previous-period fields use an underscore suffix in JSON, such as
        /// "GeneratedHigh_Last", while the C# names drop the underscore. The attribute strings must
        /// stay as they are.
        /// </summary>
        [JsonProperty(PropertyName = "GeneratedHigh_Last")]
        public int? GeneratedHighLast { get; set; }

        [JsonProperty(PropertyName = "GeneratedMed_Last")]
        public int? GeneratedMedLast { get; set; }

        [JsonProperty(PropertyName = "GeneratedLow_Last")]
        public int? GeneratedLowLast { get; set; }

        [JsonProperty(PropertyName = "Resolved_Last")]
        public int? ResolvedLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedHigh_Last")]
        public int? ResolvedHighLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedMed_Last")]
        public int? ResolvedMedLast { get; set; }

        [JsonProperty(PropertyName = "ResolvedLow_Last")]
        public int? ResolvedLowLast { get; set; }

        [JsonProperty(PropertyName = "AutoResolved_Last")]
        public int? AutoResolvedLast { get; set; }

        [JsonProperty(PropertyName = "FalsePositives_Last")]
        public int? FalsePositivesLast { get; set; }

    }
}
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Recommendation owned by a user and filed under a category. It carries per-user access, run
    /// access and version lists. IsSoftDeleted is carried as sent, and this class never filters on
    /// it.
    /// </summary>
    public class Recommendation
    {
        /// <summary>
        /// Initializes a new instance of the Recommendation class.
        /// </summary>
        public Recommendation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Recommendation class.
        /// </summary>
        public Recommendation(string name, long? id = default(long?), System.Guid? universalId = default(System.Guid?), long? ownerId = default(long?), System.Guid? categoryId = default(System.Guid?), bool? isSoftDeleted = default(bool?), RecommendationCategory category = default(RecommendationCategory), User owner = default(User), IList<RecommendationAccess> recommendationAccess = default(IList<RecommendationAccess>), IList<RecommendationRunAccess> recommendationRunAccess = default(IList<RecommendationRunAccess>), IList<RecommendationVersion> recommendationVersion = default(IList<RecommendationVersion>))
            
        {
            Id = id;
            UniversalId = universalId;
            Name = name;
            OwnerId = ownerId;
            CategoryId = categoryId;
            IsSoftDeleted = isSoftDeleted;
            Category = category;
            Owner = owner;
            RecommendationAccess = recommendationAccess;
            RecommendationRunAccess = recommendationRunAccess;
            RecommendationVersion = recommendationVersion;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "OwnerId")]
        public long? OwnerId { get; set; }

        [JsonProperty(PropertyName = "CategoryId")]
        public System.Guid? CategoryId { get; set; }

        [JsonProperty(PropertyName = "IsSoftDeleted")]
        public bool? IsSoftDeleted { get; set; }

        [JsonProperty(PropertyName = "Category")]
        public RecommendationCategory Category { get; set; }

        [JsonProperty(PropertyName = "Owner")]
        public User Owner { get; set; }

        [JsonProperty(PropertyName = "RecommendationAccess")]
        public IList<RecommendationAccess> RecommendationAccess { get; set; }

        [JsonProperty(PropertyName = "RecommendationRunAccess")]
        public IList<RecommendationRunAccess> RecommendationRunAccess { get; set; }

        [JsonProperty(PropertyName = "RecommendationVersion")]
        public IList<RecommendationVersion> RecommendationVersion { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name is the only required field. It has no length limit here.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            // Category is validated when set. Owner has no Validate call in this method, so its
            // contents are never checked from here.
            if (Category != null)
            {
                Category.Validate();
            }
            // Each access list is validated entry by entry. Null lists and null entries are
            // skipped.
            if (RecommendationAccess != null)
            {
                // An access entry validates its Recommendation when set. If that entry points back
                // here, the walk re-enters this method.
                foreach (var element in RecommendationAccess)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (RecommendationRunAccess != null)
            {
                foreach (var element in RecommendationRunAccess)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (RecommendationVersion != null)
            {
                foreach (var element in RecommendationVersion)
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
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// Per-user access to a recommendation. Permission is free text, and no set of values is
    /// enforced here.
    /// </summary>
    public class RecommendationAccess
    {
        /// <summary>
        /// Initializes a new instance of the RecommendationAccess class.
        /// </summary>
        public RecommendationAccess()
        {
        }

        /// <summary>
        /// Initializes a new instance of the RecommendationAccess class.
        /// </summary>
        public RecommendationAccess(long? userId = default(long?), long? recommendationId = default(long?), string permission = default(string), bool? favourite = default(bool?), Recommendation recommendation = default(Recommendation), User user = default(User))
            
        {
            UserId = userId;
            RecommendationId = recommendationId;
            Permission = permission;
            Favourite = favourite;
            Recommendation = recommendation;
            User = user;
        }

        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        [JsonProperty(PropertyName = "RecommendationId")]
        public long? RecommendationId { get; set; }

        [JsonProperty(PropertyName = "Permission")]
        public string Permission { get; set; }

        [JsonProperty(PropertyName = "Favourite")]
        public bool? Favourite { get; set; }

        [JsonProperty(PropertyName = "Recommendation")]
        public Recommendation Recommendation { get; set; }

        [JsonProperty(PropertyName = "User")]
        public User User { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only the linked Recommendation is validated. User and Permission are passed through
            // unchecked.
            if (Recommendation != null)
            {
                Recommendation.Validate();
            }
        }
    }
}
