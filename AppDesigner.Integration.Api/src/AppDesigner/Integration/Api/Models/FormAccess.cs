namespace AppDesigner.Integration.Api.Models
{
    /// <summary>
    /// A user's access entry on a form; none of its own fields are required.
    /// </summary>
    public class FormAccess
    {
        /// <summary>
        /// Initializes a new instance of the FormAccess class.
        /// </summary>
        public FormAccess() { }

        /// <summary>
        /// Initializes a new instance of the FormAccess class.
        /// </summary>
        public FormAccess(long? userId = default(long?), string permission = default(string), bool? favourite = default(bool?), long? formId = default(long?), Form form = default(Form), User user = default(User))
        {
            UserId = userId;
            Permission = permission;
            Favourite = favourite;
            FormId = formId;
            Form = form;
            User = user;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "UserId")]
        public long? UserId { get; set; }

        /// <summary>
        /// Permission is free text; Validate never checks its value.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Permission")]
        public string Permission { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Favourite")]
        public bool? Favourite { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FormId")]
        public long? FormId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Form")]
        public Form Form { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "User")]
        public User User { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Only the linked form is validated; User is never checked.
            if (Form != null)
            {
                Form.Validate();
            }
        }
    }
}
