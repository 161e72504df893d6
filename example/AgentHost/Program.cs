/*
 * Command-line entry that loads an agent.json through Host and runs one command against it.
 * Published batches go to standard output and errors to standard error. Exit code 2 means bad
 * usage.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace AgentHost
{
    /// <summary>dotnet run --project example/AgentHost -- template|validate|outputs|run agent.json [events | endpoints…]</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: AgentHost template|validate|outputs|run <agent.json> [events file | output endpoints…]");
                return 2;
            }
            var host = Host.Load(args[1]);
            // Prints each publish as one compact line in the same {"endpoint","events"} shape that
            // run reads, so one run's output can serve as another's events file.
            host.Published += published => Console.WriteLine(new JObject { ["endpoint"] = published.Endpoint, ["events"] = published.Values }.ToString(Formatting.None));
            host.Error += error => Console.Error.WriteLine(JsonConvert.SerializeObject(error));
            switch (args[0])
            {
                case "template":
                    Console.WriteLine(host.Template());
                    break;
                case "validate":
                    var errors = host.Agent.Validate(host.File.Parameters);
                    // Validate's messages are printed one per line, or "valid" when the array is
                    // empty.
                    Console.WriteLine(errors.Length == 0 ? "valid" : string.Join(Environment.NewLine, errors));
                    break;
                case "outputs":
                    // With no endpoints named, only "Output" is described.
                    foreach (var endpoint in args.Length > 2 ? args.Skip(2) : new[] { "Output" })
                        Console.WriteLine(endpoint + ": " + JsonConvert.SerializeObject(host.Agent.GetOutputAttributes(endpoint, host.File.Parameters), new StringEnumConverter()));
                    break;
                case "run":
                    // Without an events file, a receiving agent gets no batches, and only polls
                    // and the wait happen.
                    host.Run(args.Length > 2 ? File.ReadLines(args[2]) : Enumerable.Empty<string>());
                    break;
                default:
                    Console.Error.WriteLine("unknown command " + args[0]);
                    // The file has already been loaded by this point, so a bad path fails before
                    // the command is checked.
                    return 2;
            }
            return 0;
        }
    }
}
