namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;

    /// <summary>
    /// AppFavourite
    /// </summary>
    public partial class AppFavourite
    {
        /// <summary>
        /// Initializes a new instance of the AppFavourite class.
        /// </summary>
        public AppFavourite()
        {
            // Every field is optional, so this instance validates unless a nested application
            // fails.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AppFavourite class.
        /// </summary>
        public AppFavourite(long? userId = default(long?), long? applicationId = default(long?), Application application = default(Application), User user = default(User))
        {
            // UserId and ApplicationId are kept separately from the navigation objects and are not
            // cross-checked.
            UserId = userId;
            ApplicationId = applicationId;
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
            // The application validation walks its AppFavourite list, so a favourite pointing back
            // at that application recurses again.
            if (Application != null)
            {
                Application.Validate();
            }
        }
    }
}
