/*
 * Holds a company Id with lists of forms, server variables, tags and users, each mapped to JSON
 * under its attribute key. It has no Validate method and stores the given lists by reference.
 * Neither the constructor nor anything in this class checks the company or any list element.
 */
namespace AppDesigner.Integration.Api.Models
{
    using Newtonsoft.Json;
    using System.Collections;
    using System.Collections.Generic;

    public class Company
    {
        /// <summary>
        /// Initializes a new instance of the Company class.
        /// </summary>
        public Company()
        {
        }

        /// <summary>
        /// Initializes a new instance of the Company class.
        /// </summary>
        public Company(long? id = default(long?), System.Collections.Generic.IList<Form> form = default(System.Collections.Generic.IList<Form>), System.Collections.Generic.IList<ServerVariables> serverVariables = default(System.Collections.Generic.IList<ServerVariables>), System.Collections.Generic.IList<Tag> tag = default(System.Collections.Generic.IList<Tag>), System.Collections.Generic.IList<User> user = default(System.Collections.Generic.IList<User>))
        {
            // Every parameter is optional, so a call with no arguments leaves Id and all four
            // lists null, the same as the parameterless constructor.
            Id = id;
            Form = form;
            ServerVariables = serverVariables;
            Tag = tag;
            User = user;
        }

        [JsonProperty(PropertyName = "Id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "Form")]
        public System.Collections.Generic.IList<Form> Form { get; set; }

        [JsonProperty(PropertyName = "ServerVariables")]
        public System.Collections.Generic.IList<ServerVariables> ServerVariables { get; set; }

        [JsonProperty(PropertyName = "Tag")]
        public System.Collections.Generic.IList<Tag> Tag { get; set; }

        [JsonProperty(PropertyName = "User")]
        public System.Collections.Generic.IList<User> User { get; set; }
    }
}
