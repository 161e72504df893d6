/*
 * Holds a connector as a record that Newtonsoft.Json reads and writes, with each property under a
 * JSON key equal to its own name, plus three navigation members for its category, its connections
 * and its files. Validate first checks the required strings for null, then caps the lengths of
 * Name, EntryPoint and HelpUrl. After that it calls Validate on the category and on each non-null
 * element of the two lists, so one call checks the whole reachable set of related models. It
 * throws Microsoft.Rest.ValidationException at the first rule that fails and checks nothing after
 * it.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class Connector
    {
        /// <summary>
        /// Leaves every member null. Newtonsoft.Json can use this constructor and then fill members
        /// through the setters, so an instance built this way fails Validate until the six required
        /// strings are set.
        /// </summary>
        public Connector() { }
        /// <summary>
        /// The six leading string parameters have no default, and they are the ones Validate
        /// rejects when null; every other member is optional and stays null when omitted. Passing
        /// null for a required string is accepted here and only fails once Validate runs.
        /// </summary>
        public Connector(string name, string description, string entryPoint, string icon, string helpUrl, string template, System.Guid? id = default(System.Guid?), System.DateTime? dateAdded = default(System.DateTime?), long? companyId = default(long?), System.Guid? categoryId = default(System.Guid?), double? version = default(double?), int? logsAllowed = default(int?), int? logsDuration = default(int?), ConnectorCategory category = default(ConnectorCategory), IList<Connection> connection = default(IList<Connection>), IList<File> file = default(IList<File>))
        {
            Id = id;
            Name = name;
            Description = description;
            EntryPoint = entryPoint;
            Icon = icon;
            HelpUrl = helpUrl;
            Template = template;
            DateAdded = dateAdded;
            CompanyId = companyId;
            CategoryId = categoryId;
            Version = version;
            LogsAllowed = logsAllowed;
            LogsDuration = logsDuration;
            Category = category;
            Connection = connection;
            File = file;
        }

        /// <summary>
        /// The attribute fixes the JSON key, so renaming the C# property does not change the wire
        /// format. Id is a nullable Guid, so a connector can exist with no key at all.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public System.Guid? Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Description")]
        public string Description { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "EntryPoint")]
        public string EntryPoint { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Icon")]
        public string Icon { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "HelpUrl")]
        public string HelpUrl { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Template")]
        public string Template { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "DateAdded")]
        public System.DateTime? DateAdded { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "CategoryId")]
        public System.Guid? CategoryId { get; set; }

        /// <summary>
        /// Version is a nullable double rather than an integer, so fractional values such as 1.5
        /// round-trip through JSON as numbers.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Version")]
        public double? Version { get; set; }

        /// <summary>
        /// Validate puts no range on LogsAllowed or LogsDuration, so zero or negative values pass.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "LogsAllowed")]
        public int? LogsAllowed { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "LogsDuration")]
        public int? LogsDuration { get; set; }

        /// <summary>
        /// Category, Connection and File are navigation members; Validate descends into them only
        /// when they are non-null, so leaving them null skips their checks entirely.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Category")]
        public ConnectorCategory Category { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Connection")]
        public IList<Connection> Connection { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "File")]
        public IList<File> File { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The null checks for all six required strings run before any length check, in the
            // order written. An object missing both Name and Icon therefore reports Name.
            if (Name == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Name");
            }
            if (Description == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Description");
            }
            if (EntryPoint == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "EntryPoint");
            }
            if (Icon == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Icon");
            }
            if (HelpUrl == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "HelpUrl");
            }
            if (Template == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Template");
            }
            // Length limits are inclusive: a 512-character Name passes, and 513 characters throw
            // MaxLength with 512 as its argument. Description, Icon and Template are required but
            // have no length cap here.
            if (Name != null)
            {
                if (Name.Length > 512)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Name", 512);
                }
                if (Name.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Name", 0);
                }
            }
            if (EntryPoint != null)
            {
                if (EntryPoint.Length > 512)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "EntryPoint", 512);
                }
                if (EntryPoint.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "EntryPoint", 0);
                }
            }
            if (HelpUrl != null)
            {
                if (HelpUrl.Length > 1024)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "HelpUrl", 1024);
                }
                if (HelpUrl.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "HelpUrl", 0);
                }
            }
            // Nested models are validated after this object's own fields, so a fault in the parent
            // is reported before any fault in a child.
            if (Category != null)
            {
                Category.Validate();
            }
            if (Connection != null)
            {
                // Null list entries are skipped rather than rejected, so a list holding [null, c]
                // validates only c.
                foreach (var element in Connection)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (File != null)
            {
                foreach (var element1 in File)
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
