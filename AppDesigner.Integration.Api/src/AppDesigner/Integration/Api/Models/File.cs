/*
 * Carries a file's bytes with an optional name, plus a link to a connector by id, version and
 * company id and an optional Connector object. Newtonsoft.Json writes the byte array Content as a
 * base64 string. Validate requires Content, caps Name at 512 characters and validates the
 * Connector when it is set. Connector.Validate in turn validates each non-null entry of its own
 * File list.
 */
namespace AppDesigner.Integration.Api.Models
{
    public class File
    {
        /// <summary>
        /// Initializes a new instance of the File class.
        /// </summary>
        public File() { }

        /// <summary>
        /// Initializes a new instance of the File class.
        /// </summary>
        public File(byte[] content, string name = default(string), System.Guid? connectorId = default(System.Guid?), double? connectorVersion = default(double?), long? connectorCompanyId = default(long?), string referenceType = default(string), Connector connector = default(Connector))
        {
            // content is the constructor's only required parameter; name and the connector
            // references default to null.
            Name = name;
            ConnectorId = connectorId;
            Content = content;
            ConnectorVersion = connectorVersion;
            ConnectorCompanyId = connectorCompanyId;
            ReferenceType = referenceType;
            Connector = connector;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ConnectorId")]
        public System.Guid? ConnectorId { get; set; }

        /// <summary>
        /// An empty array satisfies Validate, since only a null Content is rejected.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Content")]
        public byte[] Content { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ConnectorVersion")]
        public double? ConnectorVersion { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "ConnectorCompanyId")]
        public long? ConnectorCompanyId { get; set; }

        /// <summary>
        /// ReferenceType is a free string with no check in Validate.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "ReferenceType")]
        public string ReferenceType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Connector")]
        public Connector Connector { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (Content == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Content");
            }
            // Name is optional here: a null Name skips the length check, while 513 characters
            // throw MaxLength with 512.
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
            if (Connector != null)
            {
                Connector.Validate();
            }
        }
    }
}
