/*
 * Runs one agent outside the stream host, driven by an agent.json. AgentFile holds that file. Host
 * creates the agent by type name and answers its requests for variables, decryption and parent
 * outputs from the file. It raises the agent's publishes and errors as its own events, which the
 * caller must subscribe to before Run. Run then drives the Create, Start, feed, wait and Destroy
 * sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using XMIoT.Framework;
using Attribute = XMIoT.Framework.Attribute;

namespace AgentHost
{
    /// <summary>An agent.json: which agent to create and what the host answers it.</summary>
    public class AgentFile
    {
        public string Agent { get; set; }
        public string Template { get; set; }
        public long UniqueId { get; set; }
        public Dictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by endpoint name; each list answers the agent's parent-output request for that
        /// endpoint.
        /// </summary>
        public Dictionary<string, List<Attribute>> Inputs { get; set; } = new Dictionary<string, List<Attribute>>();
        public Dictionary<string, string> Variables { get; set; } = new Dictionary<string, string>();
        public int Polls { get; set; }
        /// <summary>
        /// Seconds the agent stays started after the last batch or poll; fractions are allowed.
        /// </summary>
        public double Wait { get; set; }
    }

    /// <summary>Plays the stream host's part for one agent: creates it by type name and wires its events.</summary>
    public class Host
    {
        public Host(AgentFile file, string folder = ".")
        {
            File = file;
            Folder = folder;
            // GetType with true throws if the name does not resolve, and the second true lets a
            // non-public parameterless constructor be used.
            Agent = (IAgent)Activator.CreateInstance(Type.GetType(file.Agent, true), true);
            Agent.UniqueId = file.UniqueId;
            Agent.OnPublish += (sender, args) => Published?.Invoke(args);
            // Values are handed back unchanged as their own decrypted form.
            Agent.OnDecryptRequest += (sender, args) => args.DecryptedValue = args.Value;
            if (Agent is IPublishesError publishesError)
                publishesError.OnPublishError += (sender, args) => Error?.Invoke(args);
            if (Agent is IUsesVariable usesVariable)
                usesVariable.OnVariableRequest += (sender, args) => args.Value = args.VariableName != null && file.Variables.TryGetValue(args.VariableName, out var value) ? value : null;
            // The event is looked up by reflection on the concrete type, so an agent without it is
            // skipped. An endpoint missing from Inputs gets an empty list.
            Agent.GetType().GetEvent("OnRequestParentOutputAttributes")?.AddEventHandler(Agent,
                new EventHandler<OnRequestParentOutputAttributesArgs>((sender, args) =>
                    args.ParentOutputs = file.Inputs.TryGetValue(args.Endpoint, out var inputs) ? inputs : new List<Attribute>()));
        }

        /// <summary>
        /// Folder becomes the JSON file's own directory, so Template resolves relative to
        /// agent.json and not the working directory.
        /// </summary>
        public static Host Load(string path) =>
            new Host(JsonConvert.DeserializeObject<AgentFile>(System.IO.File.ReadAllText(path)), Path.GetDirectoryName(Path.GetFullPath(path)));

        public AgentFile File { get; }
        public string Folder { get; }
        public IAgent Agent { get; }
        public event Action<OnPublishArgs> Published;
        public event Action<OnErrorArgs> Error;

        public string Template() => Agent.GetConfigurationTemplate(System.IO.File.ReadAllText(Path.Combine(Folder, File.Template)), File.Parameters);

        /// <summary>Create, Start, then each batch (receiving) or each poll a second apart (polling), the wait, and Destroy.</summary>
        public void Run(IEnumerable<string> eventLines)
        {
            // Create and Start sit outside the try, so Destroy is only called once both have
            // succeeded.
            Agent.Create(new Configuration { Parameters = File.Parameters });
            Agent.Start();
            try
            {
                // An agent that both receives and polls gets every batch first, then its polls.
                if (Agent is IReceivingAgent receiving)
                    foreach (var line in eventLines.Where(l => !string.IsNullOrWhiteSpace(l)))
                    {
                        // Each non-blank line must be a JSON object with an "endpoint" string and
                        // an "events" array; other shapes throw here.
                        var batch = JObject.Parse(line);
                        receiving.Receive((string)batch["endpoint"], (JArray)batch["events"]);
                    }
                if (Agent is IPollingAgent polling)
                    for (var i = 0; i < File.Polls; i++)
                    {
                        // Sleeping only between polls means Polls = 3 takes about two seconds plus
                        // the polls themselves.
                        if (i > 0)
                            Thread.Sleep(1000);
                        polling.Poll();
                    }
                Thread.Sleep(TimeSpan.FromSeconds(File.Wait));
            }
            finally
            {
                // Runs even when a batch or poll throws, and the exception still propagates.
                Agent.Destroy();
            }
        }
    }
}
