/*
 * Groups a version number, minor version, save time and publish flag with the files, pages and
 * connections listed under it, mapped to JSON under the attribute keys. It has no required fields
 * or length rules of its own. Validate only passes checking down to the linked Application and to
 * each non-null AppFile, AppPage and Connection entry.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using Microsoft.Rest;
    using System.Collections.Generic;

    public class AppVersion
    {
        /// <summary>
        /// Initializes a new instance of the AppVersion class.
        /// </summary>
        public AppVersion()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AppVersion class.
        /// </summary>
        public AppVersion(int? version = default(int?), long? applicationId = default(long?), System.DateTime? savedOn = default(System.DateTime?), bool? published = default(bool?), int? minorVersion = default(int?), Application application = default(Application), System.Collections.Generic.IList<AppFile> appFile = default(System.Collections.Generic.IList<AppFile>), System.Collections.Generic.IList<AppPage> appPage = default(System.Collections.Generic.IList<AppPage>), System.Collections.Generic.IList<Connection> connection = default(System.Collections.Generic.IList<Connection>))
        {
            // Every parameter is optional, so calling this constructor with no arguments gives the
            // same all-null object as the parameterless one.
            Version = version;
            ApplicationId = applicationId;
            SavedOn = savedOn;
            Published = published;
            MinorVersion = minorVersion;
            Application = application;
            AppFile = appFile;
            AppPage = appPage;
            Connection = connection;
        }

        [JsonProperty(PropertyName = "Version")]
        public int? Version { get; set; }

        [JsonProperty(PropertyName = "ApplicationId")]
        public long? ApplicationId { get; set; }

        [JsonProperty(PropertyName = "SavedOn")]
        public System.DateTime? SavedOn { get; set; }

        [JsonProperty(PropertyName = "Published")]
        public bool? Published { get; set; }

        [JsonProperty(PropertyName = "MinorVersion")]
        public int? MinorVersion { get; set; }

        [JsonProperty(PropertyName = "Application")]
        public Application Application { get; set; }

        [JsonProperty(PropertyName = "AppFile")]
        public System.Collections.Generic.IList<AppFile> AppFile { get; set; }

        [JsonProperty(PropertyName = "AppPage")]
        public System.Collections.Generic.IList<AppPage> AppPage { get; set; }

        [JsonProperty(PropertyName = "Connection")]
        public System.Collections.Generic.IList<Connection> Connection { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // The order is Application, then files, then pages, then connections. The first
            // exception thrown anywhere below ends the walk, so the collections after it go
            // unchecked.
            if (Application != null)
            {
                Application.Validate();
            }
            if (AppFile != null)
            {
                foreach (var element in AppFile)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (AppPage != null)
            {
                // Each AppPage runs its own required-field and Name-length checks here. A version
                // holding a page with a null Html therefore fails, even though AppVersion itself
                // has no required fields.
                foreach (var element1 in AppPage)
                {
                    if (element1 != null)
                    {
                        element1.Validate();
                    }
                }
            }
            if (Connection != null)
            {
                foreach (var element2 in Connection)
                {
                    if (element2 != null)
                    {
                        element2.Validate();
                    }
                }
            }
        }
    }
}
