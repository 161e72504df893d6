/*
 * Starts an in-process web server from StandInServer on loopback with port 0, so the operating
 * system picks a free port. It records the bound address and hands out API clients and sample
 * agents aimed at it. Disposing stops the server.
 */
using System;
using System.Linq;
using AgentHost;
using AppDesigner.Integration;
using AppDesigner.Integration.Api;
using AppDesigner.StandIn;
using Microsoft.AspNetCore.Builder;

namespace RalvaVik.Tests
{
    /// <summary>The stand-in app-designer server, started in-process on 127.0.0.1 with a free port.</summary>
    public sealed class StandIn : IDisposable
    {
        private readonly WebApplication app = StandInServer.Build(new[] { "--urls", "http://127.0.0.1:0" });

        public StandIn()
        {
            // Blocks until the server is listening, so the first address read afterwards carries
            // the port actually assigned.
            app.StartAsync().GetAwaiter().GetResult();
            Url = app.Urls.First();
        }

        public string Url { get; }

        /// <summary>
        /// Each access builds a new client against Url with fixed credentials.
        /// </summary>
        public RalvaVikAppDesignerIntegrationAPI Client => new RalvaVikAppDesignerIntegrationAPI(new Uri(Url), new Credentials(1, "demo-key"));

        /// <summary>A sample agent pointed at this server.</summary>
        public Host Load(string name)
        {
            var host = Samples.Load(name);
            // Only the Url and ADUri parameters that the agent file already defines are
            // overwritten; agents without them keep their own settings.
            foreach (var key in new[] { "Url", "ADUri" }.Where(host.File.Parameters.ContainsKey))
                host.File.Parameters[key] = Url;
            return host;
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }
}
