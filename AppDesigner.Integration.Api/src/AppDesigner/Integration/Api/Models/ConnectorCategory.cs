/*
 * Holds a connector category with an Index, a CompanyId and the connectors filed under it,
 * serialised by Newtonsoft.Json under keys equal to the property names. Validate requires Name and
 * caps it at 256 characters. It then validates every non-null connector in the list, and each of
 * those validates its own Category when that is set.
 */
using System.Collections.Generic;

namespace AppDesigner.Integration.Api.Models
{
    public class ConnectorCategory
    {
        /// <summary>
        /// Initializes a new instance of the ConnectorCategory class.
        /// </summary>
        public ConnectorCategory() { }

        /// <summary>
        /// Initializes a new instance of the ConnectorCategory class.
        /// </summary>
        public ConnectorCategory(string name, System.Guid? id = default(System.Guid?), double? index = default(double?), long? companyId = default(long?), IList<Connector> connector = default(IList<Connector>))
        {
            Id = id;
            Index = index;
            Name = name;
            CompanyId = companyId;
            Connector = connector;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
        public System.Guid? Id { get; set; }

        /// <summary>
        /// Index is a nullable double, and Validate places no range on it.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "Index")]
        public double? Index { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "CompanyId")]
        public long? CompanyId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "Connector")]
        public IList<Connector> Connector { get; set; }

        /// <summary>
        /// Validate the object.
        /// </summary>
        /// <exception cref="Microsoft.Rest.ValidationException">
        /// Thrown if validation fails
        /// </exception>
        public virtual void Validate()
        {
            // Name is the only required member here. 256 characters pass, while 257 throw
            // MaxLength with 256, half the 512 cap that Connector puts on its own Name.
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
            if (Connector != null)
            {
                // Connectors are validated in list order, and the first failure ends the loop, so
                // later connectors are not checked.
                foreach (var element in Connector)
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
