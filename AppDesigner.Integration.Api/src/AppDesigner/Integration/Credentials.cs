/*
 * Holds an id and secret key and stamps them onto each outgoing HTTP request as a Bearer token of
 * the form "id.key". The claims-based constructor sets id and companyId instead and leaves key
 * null.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace AppDesigner.Integration
{
    public class Credentials : Microsoft.Rest.ServiceClientCredentials
    {
        [JsonRequired]
        public long id { get; }

        [JsonRequired]
        private string key { get; set; }

        [JsonRequired]
        public long companyId { get; }

        public Credentials(long id, string key)
        {
            this.id = id;
            this.key = key;
        }

        public Credentials(ClaimsIdentity identity)
        {
            // A missing claim or a non-numeric claim value throws here.
            id = long.Parse(identity.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/upn").Value);
            companyId = long.Parse(identity.FindFirst("CompanyId").Value);
        }

        public override Task ProcessHttpRequestAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Overwrites any Authorization header already on the request.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", this.BearerToken());
            return Task.CompletedTask;
        }

        /// <summary>
        /// For example, id 42 with key "abc" gives "42.abc".
        /// </summary>
        public string BearerToken() => string.Format("{0}.{1}", id, key);
    }
}
