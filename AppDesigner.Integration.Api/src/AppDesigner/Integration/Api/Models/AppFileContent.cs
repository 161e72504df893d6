namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;

    /// <summary>
    /// AppFileContent
    /// </summary>

    public partial class AppFileContent
    {
        /// <summary>
        /// Initializes a new instance of the AppFileContent class.
        /// </summary>
        public AppFileContent()
        {
            // Content starts null here, so Validate fails until bytes are assigned.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AppFileContent class.
        /// </summary>
        public AppFileContent(byte[] content, Guid? id = default(Guid?), long? appId = default(long?), int? appVersion = default(int?), AppFile appFile = default(AppFile))
        {
            // Id, AppId and AppVersion are not compared with the linked AppFile's values.
            Id = id;
            AppId = appId;
            AppVersion = appVersion;
            Content = content;
            AppFile = appFile;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>

        partial void CustomInit();

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Id")]
        public Guid? Id { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppId")]
        public long? AppId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppVersion")]
        public int? AppVersion { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Content")]
        public byte[] Content { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppFile")]
        public AppFile AppFile { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // An empty byte array passes; only null is rejected.
            if (Content == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Content");
            }
            // The linked file validates its own AppFileContent, so a pair referencing each other
            // recurses indefinitely.
            if (AppFile != null)
            {
                AppFile.Validate();
            }
        }
    }
}
