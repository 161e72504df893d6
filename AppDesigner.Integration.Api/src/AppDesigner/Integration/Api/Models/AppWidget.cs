/*
 * Plain JSON data holder that ties a widget Id to an application id and version, a use-case Guid,
 * a stream object id and an optional AppVersion reference. It has no Validate method, so unlike
 * AppPage or AppVersion no checks run on it.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;

    public class AppWidget
    {
        /// <summary>
        /// Initializes a new instance of the AppWidget class.
        /// </summary>
        public AppWidget()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AppWidget class.
        /// </summary>
        public AppWidget(long? id = default(long?), long? applicationId = default(long?), int? applicationVersion = default(int?), System.Guid? useCaseId = default(System.Guid?), long? streamObjectId = default(long?), AppVersion application = default(AppVersion))
        {
            Id = id;
            ApplicationId = applicationId;
            ApplicationVersion = applicationVersion;
            UseCaseId = useCaseId;
            StreamObjectId = streamObjectId;
            Application = application;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "ApplicationVersion")]
        public int? ApplicationVersion { get; set; }

        [JsonProperty(PropertyName = "UseCaseId")]
        public System.Guid? UseCaseId { get; set; }

        [JsonProperty(PropertyName = "StreamObjectId")]
        public long? StreamObjectId { get; set; }

        /// <summary>
        /// Because this class never validates, callers who want the linked version checked must
        /// call Application.Validate themselves.
        /// </summary>
        [JsonProperty(PropertyName = "Application")]
        public AppVersion Application { get; set; }
    }
}
