/*
 * These tests drive the derived column, join, window and aggregate agents through a Host.
 * Samples.Load builds a host from a named sample, and Samples.Run replays that sample's event
 * batches and returns what was published. The local Run helper instead sends its own batches to
 * the "Input" endpoint and collects published rows and raised errors. Other tests call Validate,
 * Template and GetOutputAttributes directly on the sample parameters, or set up the agent by hand
 * with Create, Receive and Destroy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AgentHost;
using Newtonsoft.Json.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings.Enums;
using Xunit;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Tests
{
    public class AgentTests
    {
        [Fact]
        public void DerivedColumnComputesChainedColumns()
        {
            // Rows flattens every published batch in publish order, so the asserted sequences
            // depend on the order the sample events arrive in.
            var rows = Samples.Run(Samples.Load("derivedcolumn"), "derivedcolumn").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { 68.0, 86.0, 95.9 }, rows.Select(r => (double)r["TempF"]));
            Assert.Equal(new[] { false, true, true }, rows.Select(r => (bool)r["Hot"]));
            Assert.Equal("North", (string)rows[0]["Site"]);
        }

        /// <summary>
        /// Replaces the sample's EditGrid with a JSON array of DerivedColumn/Expression/TypeColumn
        /// rows and sets the Input endpoint's attributes. One sample can then serve any grid, as
        /// long as this runs before the host is run.
        /// </summary>
        private static Host LoadDerivedColumn(string grid, params Attribute[] inputs)
        {
            var host = Samples.Load("derivedcolumn");
            host.File.Parameters["EditGrid"] = grid;
            host.File.Inputs["Input"] = inputs.ToList();
            return host;
        }

        /// <summary>
        /// The handlers are attached before host.Run so that nothing published or raised during the
        /// run is missed. Each batch is a JSON array of events wrapped as {"endpoint": "Input",
        /// "events": …}.
        /// </summary>
        private static (List<JToken> Rows, List<OnErrorArgs> Errors) Run(Host host, params string[] batches)
        {
            var rows = new List<JToken>();
            var errors = new List<OnErrorArgs>();
            host.Published += p => rows.AddRange(p.Values);
            host.Error += errors.Add;
            host.Run(batches.Select(b => "{\"endpoint\": \"Input\", \"events\": " + b + "}"));
            return (rows, errors);
        }

        [Fact]
        public void DerivedColumnExpandsSharedReferencesAndFieldFormulas()
        {
            // Braced names refer to earlier grid columns, so each column builds on the ones before
            // it. For Temperature 20.0: Calibrated = 20.5, and TempF = 20.5 * 9 / 5 + 32 = 68.9.
            // Hot (> 80) and Cold (< 50) are then both false, so Mild = !false && !false = true.
            var shared = LoadDerivedColumn("[{\"DerivedColumn\":\"Calibrated\",\"Expression\":\"Temperature + 0.5\",\"TypeColumn\":\"Double\"}," +
                "{\"DerivedColumn\":\"TempF\",\"Expression\":\"{Calibrated} * 9 / 5 + 32\",\"TypeColumn\":\"Double\"}," +
                "{\"DerivedColumn\":\"Hot\",\"Expression\":\"{TempF} > 80\",\"TypeColumn\":\"Boolean\"}," +
                "{\"DerivedColumn\":\"Cold\",\"Expression\":\"{TempF} < 50\",\"TypeColumn\":\"Boolean\"}," +
                "{\"DerivedColumn\":\"Mild\",\"Expression\":\"!{Hot} && !{Cold}\",\"TypeColumn\":\"Boolean\"}]",
                new Attribute("Temperature", Types.Double));
            Assert.Empty(shared.Agent.Validate(shared.File.Parameters));
            Assert.True((bool)Run(shared, "[{\"Temperature\": 20.0}]").Rows.Single()["Mild"]);

            // "[Formula]" takes the expression text from each event's Formula field. "Temperature
            // * 2" with 3.0 gives 6.0. The second event's unbalanced "[Temperature * 2" produces
            // one error and no row, which is why rows.Single holds only the first result.
            var formula = LoadDerivedColumn("[{\"DerivedColumn\":\"Result\",\"Expression\":\"[Formula]\",\"TypeColumn\":\"Double\"}]",
                new Attribute("Formula", Types.String), new Attribute("Temperature", Types.Double));
            var (rows, errors) = Run(formula, "[{\"Formula\": \"Temperature * 2\", \"Temperature\": 3.0}]", "[{\"Formula\": \"[Temperature * 2\", \"Temperature\": 3.0}]");
            Assert.Equal(6.0, (double)rows.Single()["Result"]);
            Assert.Single(errors);
        }

        [Fact]
        public void DerivedColumnSameExpressionOverOtherInputTypes()
        {
            // The same grid gives 2.0 for a Long reading of 5 but 2.5 for a Double reading of 5.0.
            // Over a Long input the quotient is whole even though the column type is Double.
            const string grid = "[{\"DerivedColumn\":\"Half\",\"Expression\":\"Reading / 2\",\"TypeColumn\":\"Double\"}]";
            Assert.Equal(2.0, (double)Run(LoadDerivedColumn(grid, new Attribute("Reading", Types.Long)), "[{\"Reading\": 5}]").Rows.Single()["Half"]);
            Assert.Equal(2.5, (double)Run(LoadDerivedColumn(grid, new Attribute("Reading", Types.Double)), "[{\"Reading\": 5.0}]").Rows.Single()["Half"]);
        }

        [Fact]
        public void DerivedColumnNumberNamedColumnRoundTrips()
        {
            // The digit-only name "12" becomes "__ReplaceNumber__Twelve". replaceFlags reverses
            // that form, so 1234, written as words and given the prefix, comes back as "1234".
            Assert.Equal("__ReplaceNumber__Twelve", DerivedColumn.DerivedColumn.Replace("12", DerivedColumn.DerivedColumn.ValidCharacters));
            Assert.Equal("1234", DerivedColumn.DynamicExtensions.replaceFlags("__ReplaceNumber__" + DerivedColumn.NumberConversion.NumberToWords(1234)));
        }

        [Fact]
        public void WindowedInnerJoinPairsMatchingSites()
        {
            // Output columns carry L_ and R_ prefixes for the left and right inputs. Only sites
            // found on both sides give a row.
            var rows = Samples.Run(Samples.Load("join"), "join").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { "North:55", "South:65" }, rows.Select(r => $"{r["L_Site"]}:{r["R_Humidity"]}"));
        }

        [Fact]
        public void ContextJoinLooksUpCachedSideAndPadsMisses()
        {
            // The second row found no match on the cached side, yet it is still published, with
            // R_Name null.
            var rows = Samples.Run(Samples.Load("joincontext"), "joincontext").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { "North plant", null, "South plant" }, rows.Select(r => (string)r["R_Name"]));
        }

        [Fact]
        public void TimeWindowBatchesPerPartition()
        {
            // Each batch is a single partition, keyed here by its first row's Site. The labels are
            // sorted because the order of batches across partitions is not fixed.
            var batches = Samples.Run(Samples.Load("window"), "window");
            Assert.Equal(new[] { "East:1", "North:2", "South:2" }, batches.Select(b => $"{b.Values[0]["Site"]}:{b.Values.Count}").OrderBy(s => s));

            // An event with no Site field is still published: both events come out.
            var withoutSite = Run(Samples.Load("window"), "[{\"Site\": \"North\", \"Temperature\": 20.0}, {\"Temperature\": 21.0}]").Rows;
            Assert.Equal(2, withoutSite.Count);
        }

        [Fact]
        public void CountWindowDropsRepeatsWithinBatch()
        {
            // The window sample's events run through the count window give two batches, and no
            // site appears twice within either batch.
            var batches = Samples.Run(Samples.Load("windowcount"), "window");
            Assert.Equal(new[] { "North,South", "North,East" }, batches.Select(b => string.Join(",", b.Values.Select(v => v["Site"]))));
        }

        [Fact]
        public void AggregateGroupsWindow()
        {
            var rows = Samples.Run(Samples.Load("aggregate"), "aggregate").SelectMany(p => p.Values).ToList();
            var north = rows.Single(r => (string)r["Site"] == "North");
            // North's two readings average to 20.5, and Readings counts them as a long, 2.
            Assert.Equal(20.5, (double)north["AvgTemperature"]);
            Assert.Equal(2L, (long)north["Readings"]);
            Assert.Equal(3, rows.Count);

            // A null Site forms its own group, with "null" as its Site text, and raises no error.
            var (nullSite, errors) = Run(Samples.Load("aggregate"), "[{\"Site\": null, \"Temperature\": 20.0}, {\"Site\": \"North\", \"Temperature\": 22.0}]");
            Assert.Empty(errors);
            Assert.Equal(new[] { "North", "null" }, nullSite.Select(r => (string)r["Site"]).OrderBy(s => s));
        }

        [Fact]
        public void AggregateSizeFromFieldWaitsForABatchThatHasIt()
        {
            var host = Samples.Load("aggregate");
            // WindowSize names an input field instead of giving a number, so the window size is
            // read from the events themselves. That field has to be declared on the Input endpoint
            // first.
            host.File.Parameters["WindowSize"] = "Window";
            host.File.Inputs["Input"].Add(new Attribute("Window", Types.Double));
            var rows = new List<JToken>();
            host.Published += p => rows.AddRange(p.Values);
            var receiving = (IReceivingAgent)host.Agent;
            // Published is subscribed and Create is called before any Receive, because the agent
            // is driven by hand here instead of through host.Run.
            host.Agent.Create(new Configuration { Parameters = host.File.Parameters });
            // A batch without the Window field throws. The second batch supplies 0.2, and the
            // sleep gives that window time to close before Destroy. The average of 22.0 shows the
            // rejected reading was not counted.
            Assert.ThrowsAny<System.Exception>(() => receiving.Receive("Input", JArray.Parse("[{\"Site\": \"North\", \"Temperature\": 20.0}]")));
            receiving.Receive("Input", JArray.Parse("[{\"Site\": \"North\", \"Temperature\": 22.0, \"Window\": 0.2}]"));
            Thread.Sleep(700);
            host.Agent.Destroy();
            Assert.Equal(22.0, (double)rows.First()["AvgTemperature"]);
        }

        [Theory]
        [InlineData("derivedcolumn", "EditGrid", "Output", "TempF:Double")]
        [InlineData("join", "On", "Output", "R_Humidity:Double")]
        [InlineData("window", "PartitionBy", "Output", "Site:String")]
        [InlineData("aggregate", "AggregateFunctions", "Output", "Readings:Long")]
        public void ConfigurePathTemplateValidateOutputs(string agent, string control, string endpoint, string output)
        {
            var host = Samples.Load(agent);
            Assert.Contains(control, (string)JObject.Parse(host.Template())["Controls"].ToString());
            Assert.Empty(host.Agent.Validate(host.File.Parameters));
            // GetOutputAttributes entries render as "Name:Type", which is the form of the expected
            // strings.
            Assert.Contains(output, host.Agent.GetOutputAttributes(endpoint, host.File.Parameters).Select(a => a.ToString()));
        }

        [Fact]
        public void ValidateReportsMissingSettings()
        {
            var join = Samples.Load("join");
            join.File.Parameters.Remove("On");
            // Removing a required parameter makes Validate return a numbered message instead of
            // throwing.
            Assert.Contains("Error 1: No join condition.", join.Agent.Validate(join.File.Parameters));
            var aggregate = Samples.Load("aggregate");
            aggregate.File.Parameters.Remove("GroupBy");
            Assert.Contains("Error 1: Grouping fields are required.", aggregate.Agent.Validate(aggregate.File.Parameters));
        }
    }
}
