namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AppAccess
    /// </summary>

    public partial class AppAccess
    {
        /// <summary>
        /// Initializes a new instance of the AppAccess class.
        /// </summary>
        public AppAccess()
        {
            // No field is required here, so Validate passes whenever the application, if any, is
            // valid.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AppAccess class.
        /// </summary>
        public AppAccess(long? userId = default(long?), long? applicationId = default(long?), string permission = default(string), bool? favourite = default(bool?), Application application = default(Application), User user = default(User))
        {
            // Ids and navigation objects are stored independently; nothing keeps ApplicationId
            // equal to Application.Id.
            UserId = userId;
            ApplicationId = applicationId;
            // Permission is a free string; no set of allowed values is checked.
            Permission = permission;
            Favourite = favourite;
            Application = application;
            User = user;
            CustomInit();
        }

        /// <summary>
        /// An initialization method that performs custom operations like setting defaults
        /// </summary>

        partial void CustomInit();

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Permission")]
        public string Permission { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Favourite")]
        public bool? Favourite { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Application")]
        public Application Application { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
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
            // User is never validated here; only the application is checked, and only when
            // present.
            if (Application != null)
            {
                Application.Validate();
            }
        }
    }
}
