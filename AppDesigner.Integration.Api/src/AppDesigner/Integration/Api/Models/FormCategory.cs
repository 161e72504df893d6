/*
 * Groups forms under a named category with an Index and a CompanyId, serialised by Newtonsoft.Json
 * under keys equal to the property names. Validate requires Name, caps it at 256 characters and
 * validates each non-null form in the Form list.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class FormCategory
    {
        /// <summary>
        /// Initializes a new instance of the FormCategory class.
        /// </summary>
        public FormCategory() { }

        /// <summary>
        /// Initializes a new instance of the FormCategory class.
        /// </summary>
        public FormCategory(string name, System.Guid? id = default(System.Guid?), double? index = default(double?), long? companyId = default(long?), IList<Form> form = default(IList<Form>))
        {
            // name is the only required constructor parameter, even though it is assigned third;
            // id, index, companyId and form default to null.
            Id = id;
            Index = index;
            Name = name;
            CompanyId = companyId;
            Form = form;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public System.Guid? Id { get; set; }

        /// <summary>
        /// Index is a nullable double and carries no range rule.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Index")]
        public double? Index { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Form")]
        public IList<Form> Form { get; set; }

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
            // A 256-character Name passes, and 257 characters throw MaxLength with 256 as the
            // limit.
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
            if (Form != null)
            {
                // Forms are validated in list order, and the first one that throws ends the loop.
                // Each form also validates its own Category, FormAccess and FormVersion lists.
                foreach (var element in Form)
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
