/*
 * Models an integration record exchanged as JSON. It holds identifiers, a name, an entity id and a
 * primary key, plus optional nested Connection, AppPage, expression and operation objects. Each
 * JsonProperty attribute fixes the wire key, so renaming a C# property leaves its JSON key
 * unchanged. Validate checks this object's required fields and length caps first. It then descends
 * into each non-null nested object, so a broken rule anywhere in the tree surfaces as one
 * ValidationException from the first check that fails.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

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
            // The constructor only assigns its arguments and performs no checks, so an object
            // built with a null name or entity id still exists until Validate is called on it.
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

        /// <summary>
        /// The key types are nullable, so a key absent from the JSON leaves the property null
        /// rather than 0.
        /// </summary>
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
            // The two required strings are null-checked before any length check, and the first
            // failure throws. So when Name and EntityId are both missing, only Name is reported.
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
                // Each field has its own cap: Name 416, EntityId 512, PrimaryKey 1024. A
                // 416-character Name passes, and a 417-character one throws MaxLength with limit
                // 416.
                if (Name.Length > 416)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 416);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            if (EntityId != null)
            {
                if (EntityId.Length > 512)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "EntityId", 512);
                }
                if (EntityId.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "EntityId", 0);
                }
            }
            // PrimaryKey is optional. A null value skips its check entirely, and only a non-null
            // value is held to the 1024 limit.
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
            // Nested objects are validated only when present. Their rules are defined in their own
            // types and can throw from inside this call.
            if (Connection != null)
            {
                Connection.Validate();
            }
            if (Page != null)
            {
                Page.Validate();
            }
            if (IntegrationExpression != null)
            {
                // Null entries inside the lists are skipped, not rejected, so a list of [null,
                // expr] validates only expr.
                foreach (var element in IntegrationExpression)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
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
