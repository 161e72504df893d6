namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;

    /// <summary>
    /// Grants run access on an application to a resource identified by type and id; no field is
    /// required.
    /// </summary>
    public class AppRunAccess
    {
        /// <summary>
        /// Initializes a new instance of the AppRunAccess class.
        /// </summary>
        public AppRunAccess()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AppRunAccess class.
        /// </summary>
        public AppRunAccess(long? applicationId = default(long?), string resourceType = default(string), long? resourceId = default(long?), Application application = default(Application))
        {
            ApplicationId = applicationId;
            ResourceType = resourceType;
            ResourceId = resourceId;
            Application = application;
        }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "ResourceType")]
        public string ResourceType { get; set; }

        [JsonProperty(PropertyName = "ResourceId")]
        public long? ResourceId { get; set; }

        [JsonProperty(PropertyName = "Application")]
        public Application Application { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The only check is the nested application, so an empty instance always validates.
            if (Application != null)
            {
                Application.Validate();
            }
        }
    }
}
