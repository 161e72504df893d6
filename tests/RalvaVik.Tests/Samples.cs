/*
 * Finds the repository root by walking up from the test binaries to the folder holding
 * RalvaVik.sln. It then loads example agents from the example folder and runs them on sample event
 * lines, collecting what they publish.
 */
using System.Collections.Generic;
using System.IO;
using AgentHost;
using XMIoT.Framework;

namespace RalvaVik.Tests
{
    /// <summary>Loads the example agents and runs them on their sample events, as the example host does.</summary>
    public static class Samples
    {
        public static readonly string Root = FindRoot(System.AppContext.BaseDirectory);

        /// <summary>
        /// Climbs one parent per call; if no ancestor holds the solution file, GetDirectoryName
        /// eventually returns null and Path.Combine throws.
        /// </summary>
        private static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "RalvaVik.sln")) ? folder : FindRoot(Path.GetDirectoryName(folder));

        public static Host Load(string name) => Host.Load(Path.Combine(Root, "example", name + ".agent.json"));

        public static List<OnPublishArgs> Run(Host host, string events = null)
        {
            var published = new List<OnPublishArgs>();
            // Attached before Run so each publication made during the run lands in the list.
            host.Published += published.Add;
            // Without an events name the host runs on an empty sequence.
            host.Run(events == null ? new string[0] : File.ReadLines(Path.Combine(Root, "example", events + ".events.jsonl")));
            return published;
        }
    }
}
