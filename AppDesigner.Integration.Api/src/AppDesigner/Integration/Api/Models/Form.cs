/*
 * Describes a named form with numeric and Guid identifiers, company and category references,
 * per-user access entries and a list of versions. Validate requires Name and caps it at 256
 * characters. It then validates Category, each non-null FormAccess and each non-null FormVersion,
 * in that order. FormAccess and FormVersion each validate their own Form when set, and
 * FormCategory validates its list of forms, so checks also reach related forms.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class Form
    {
        /// <summary>
        /// Initializes a new instance of the Form class.
        /// </summary>
        public Form() { }

        /// <summary>
        /// Initializes a new instance of the Form class.
        /// </summary>
        public Form(string name, long? companyId = default(long?), System.Guid? categoryId = default(System.Guid?), System.Guid? universalId = default(System.Guid?), long? id = default(long?), FormCategory category = default(FormCategory), Company company = default(Company), IList<FormAccess> formAccess = default(IList<FormAccess>), IList<FormVersion> formVersion = default(IList<FormVersion>))
        {
            // name is the only required constructor argument. id comes after companyId, categoryId
            // and universalId in the parameter list, so positional callers must supply those three
            // before it.
            Name = name;
            CompanyId = companyId;
            CategoryId = categoryId;
            UniversalId = universalId;
            Id = id;
            Category = category;
            Company = company;
            FormAccess = formAccess;
            FormVersion = formVersion;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        /// <summary>
        /// CompanyId and CategoryId sit beside the Company and Category objects, and nothing here
        /// keeps each id equal to its object's key.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "CategoryId")]
        public System.Guid? CategoryId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "UniversalId")]
        public System.Guid? UniversalId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Category")]
        public FormCategory Category { get; set; }

        /// <summary>
        /// Company is the one navigation member that Validate does not descend into.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Company")]
        public Company Company { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FormAccess")]
        public IList<FormAccess> FormAccess { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "FormVersion")]
        public IList<FormVersion> FormVersion { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            if (Name == null)
            {
                throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.CannotBeNull, "Name");
            }
            if (Name != null)
            {
                if (Name.Length > 256)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MaxLength, "Name", 256);
                }
                if (Name.Length < 0)
                {
                    throw new Microsoft.Rest.ValidationException(Microsoft.Rest.ValidationRules.MinLength, "Name", 0);
                }
            }
            if (Category != null)
            {
                Category.Validate();
            }
            // Access entries are checked before versions, and null entries in either list are
            // skipped.
            if (FormAccess != null)
            {
                foreach (var element in FormAccess)
                {
                    if (element != null)
                    {
                        element.Validate();
                    }
                }
            }
            if (FormVersion != null)
            {
                foreach (var element1 in FormVersion)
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
