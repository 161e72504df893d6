/*
 * Describes a named connection: its Id, the owning application id and version, and the connector
 * it uses, given by a Guid, a double version and a company id. It also holds linked AppVersion and
 * Connector records and lists of integrations and parameters. Name is the only required value.
 * Validate checks Name for null and a 416-character cap, then validates Application, Connector and
 * the non-null entries of both lists in that order, stopping at the first ValidationException.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;
    using System.Collections.Generic;

    public class Connection
    {
        /// <summary>
        /// Initializes a new instance of the Connection class.
        /// </summary>
        public Connection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Connection class.
        /// </summary>
        public Connection(string name, long? id = default(long?), long? applicationId = default(long?), int? applicationVersion = default(int?), System.Guid? connectorId = default(System.Guid?), double? connectorVersion = default(double?), long? connectorCompanyId = default(long?), AppVersion application = default(AppVersion), Connector connector = default(Connector), System.Collections.Generic.IList<Integration> integration = default(System.Collections.Generic.IList<Integration>), System.Collections.Generic.IList<Parameter> parameter = default(System.Collections.Generic.IList<Parameter>))
        {
            // name is the one parameter without a default, so it must be passed first. A null name
            // is still stored, and only Validate rejects it.
            Id = id;
            Name = name;
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            ConnectorId = connectorId;
            ConnectorVersion = connectorVersion;
            ConnectorCompanyId = connectorCompanyId;
            Application = application;
            Connector = connector;
            Integration = integration;
            Parameter = parameter;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "ApplicationVersion")]
        public int? ApplicationVersion { get; set; }

        [JsonProperty(PropertyName = "ConnectorId")]
        public System.Guid? ConnectorId { get; set; }

        /// <summary>
        /// ConnectorVersion is a double, unlike the int ApplicationVersion, and Validate does not
        /// check it.
        /// </summary>
        [JsonProperty(PropertyName = "ConnectorVersion")]
        public double? ConnectorVersion { get; set; }

        [JsonProperty(PropertyName = "ConnectorCompanyId")]
        public long? ConnectorCompanyId { get; set; }

        /// <summary>
        /// This is typed as AppVersion, so validating it runs AppVersion.Validate, which in turn
        /// validates that version's Connection list.
        /// </summary>
        [JsonProperty(PropertyName = "Application")]
        public AppVersion Application { get; set; }

        [JsonProperty(PropertyName = "Connector")]
        public Connector Connector { get; set; }

        [JsonProperty(PropertyName = "Integration")]
        public System.Collections.Generic.IList<Integration> Integration { get; set; }

        [JsonProperty(PropertyName = "Parameter")]
        public System.Collections.Generic.IList<Parameter> Parameter { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only null is rejected, so an empty Name passes. The length rule below allows 0
            // through 416 characters, and 417 throws MaxLength carrying the limit 416.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Name != null)
            {
                if (Name.Length > 416)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 416);
                }
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // Application is checked before Connector, and both before the lists. An exception
            // from any of them ends Validate without checking the rest.
            if (Application != null)
            {
                Application.Validate();
            }
            if (Connector != null)
            {
                Connector.Validate();
            }
            if (Integration != null)
            {
                // Null list entries are skipped. Each other Integration, and then each Parameter,
                // runs its own Validate.
                foreach (var element in Integration)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (Parameter != null)
            {
                foreach (var element1 in Parameter)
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
