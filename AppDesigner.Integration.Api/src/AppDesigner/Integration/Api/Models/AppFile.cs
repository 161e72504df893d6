namespace AppDesigner.Integration.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// AppFile
    /// </summary>

    public partial class AppFile
    {
        /// <summary>
        /// Initializes a new instance of the AppFile class.
        /// </summary>
        public AppFile()
        {
            // Name starts null here, so Validate fails until it is set.
            CustomInit();
        }

        /// <summary>
        /// Initializes a new instance of the AppFile class.
        /// </summary>
        public AppFile(string name, Guid? id = default(Guid?), long? appId = default(long?), int? appVersion = default(int?), Guid? parentId = default(Guid?), long? parentAppId = default(long?), int? parentAppVersion = default(int?), System.DateTime? created = default(System.DateTime?), System.DateTime? modified = default(System.DateTime?), bool? isDirectory = default(bool?), long? modifiedBy = default(long?), long? size = default(long?), AppVersion app = default(AppVersion), User modifiedByNavigation = default(User), AppFile parent = default(AppFile), AppFileContent appFileContent = default(AppFileContent), IList<AppFile> inverseParent = default(IList<AppFile>))
        {
            // Values are set before CustomInit so the partial hook sees them.
            Id = id;
            AppId = appId;
            AppVersion = appVersion;
            // ParentId together with ParentAppId and ParentAppVersion identify the parent; all
            // three are optional and not cross-checked against Parent.
            ParentId = parentId;
            ParentAppId = parentAppId;
            ParentAppVersion = parentAppVersion;
            Name = name;
            Created = created;
            Modified = modified;
            // IsDirectory is not related by any check to Size or AppFileContent, so a directory
            // carrying content passes.
            IsDirectory = isDirectory;
            ModifiedBy = modifiedBy;
            Size = size;
            App = app;
            ModifiedByNavigation = modifiedByNavigation;
            Parent = parent;
            AppFileContent = appFileContent;
            InverseParent = inverseParent;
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
        [JsonProperty(PropertyName = "ParentId")]
        public Guid? ParentId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ParentAppId")]
        public long? ParentAppId { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ParentAppVersion")]
        public int? ParentAppVersion { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Created")]
        public System.DateTime? Created { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Modified")]
        public System.DateTime? Modified { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "IsDirectory")]
        public bool? IsDirectory { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ModifiedBy")]
        public long? ModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Size")]
        public long? Size { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "App")]
        public AppVersion App { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "ModifiedByNavigation")]
        public User ModifiedByNavigation { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "Parent")]
        public AppFile Parent { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "AppFileContent")]
        public AppFileContent AppFileContent { get; set; }

        /// <summary>
        /// Gets or sets
        /// </summary>
        [JsonProperty(PropertyName = "InverseParent")]
        public IList<AppFile> InverseParent { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name is checked for null first, so a missing name reports CannotBeNull rather than a
            // length rule.
            if (Name == null)
            {
                throw new ValidationException(ValidationRules.CannotBeNull, "Name");
            }
            if (Name != null)
            {
                // A 1025-character name fails; 1024 passes.
                if (Name.Length > 1024)
                {
                    throw new ValidationException(ValidationRules.MaxLength, "Name", 1024);
                }
                // Length is never negative, so this never throws; an empty Name is accepted.
                if (Name.Length < 0)
                {
                    throw new ValidationException(ValidationRules.MinLength, "Name", 0);
                }
            }
            // The app version is validated before the parent, the content and the children, which
            // decides which error is reported first.
            if (App != null)
            {
                App.Validate();
            }
            // The parent is validated recursively, and it in turn validates its InverseParent
            // children, which include this file, so a tree linked both ways recurses without end.
            if (Parent != null)
            {
                Parent.Validate();
            }
            // The content validates its AppFile back-reference, so a file and content pointing at
            // each other recurse too.
            if (AppFileContent != null)
            {
                AppFileContent.Validate();
            }
            // A null child list is allowed and null children are skipped.
            if (InverseParent != null)
            {
                foreach (var element in InverseParent)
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
