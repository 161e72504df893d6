using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RalvaVik.Tests
{
    public class AgentTests
    {
        [Fact]
        public void DerivedColumnComputesChainedColumns()
        {
            var rows = Samples.Run(Samples.Load("derivedcolumn"), "derivedcolumn").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { 68.0, 86.0, 95.9 }, rows.Select(r => (double)r["TempF"]));
            Assert.Equal(new[] { false, true, true }, rows.Select(r => (bool)r["Hot"]));
            Assert.Equal("North", (string)rows[0]["Site"]);
        }

        [Fact]
        public void DerivedColumnNumberNamedColumnRoundTrips()
        {
            Assert.Equal("__ReplaceNumber__Twelve", DerivedColumn.DerivedColumn.Replace("12", DerivedColumn.DerivedColumn.ValidCharacters));
            Assert.Equal("1234", DerivedColumn.DynamicExtensions.replaceFlags("__ReplaceNumber__" + DerivedColumn.NumberConversion.NumberToWords(1234)));
        }

        [Fact]
        public void WindowedInnerJoinPairsMatchingSites()
        {
            var rows = Samples.Run(Samples.Load("join"), "join").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { "North:55", "South:65" }, rows.Select(r => $"{r["L_Site"]}:{r["R_Humidity"]}"));
        }

        [Fact]
        public void ContextJoinLooksUpCachedSideAndPadsMisses()
        {
            var rows = Samples.Run(Samples.Load("joincontext"), "joincontext").SelectMany(p => p.Values).ToList();
            Assert.Equal(new[] { "North plant", null, "South plant" }, rows.Select(r => (string)r["R_Name"]));
        }

        [Fact]
        public void TimeWindowBatchesPerPartition()
        {
            var batches = Samples.Run(Samples.Load("window"), "window");
            Assert.Equal(new[] { "East:1", "North:2", "South:2" }, batches.Select(b => $"{b.Values[0]["Site"]}:{b.Values.Count}").OrderBy(s => s));
        }

        [Fact]
        public void CountWindowDropsRepeatsWithinBatch()
        {
            var batches = Samples.Run(Samples.Load("windowcount"), "window");
            Assert.Equal(new[] { "North,South", "North,East" }, batches.Select(b => string.Join(",", b.Values.Select(v => v["Site"]))));
        }

        [Fact]
        public void AggregateGroupsWindow()
        {
            var rows = Samples.Run(Samples.Load("aggregate"), "aggregate").SelectMany(p => p.Values).ToList();
            var north = rows.Single(r => (string)r["Site"] == "North");
            Assert.Equal(20.5, (double)north["AvgTemperature"]);
            Assert.Equal(2L, (long)north["Readings"]);
            Assert.Equal(3, rows.Count);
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
            Assert.Contains(output, host.Agent.GetOutputAttributes(endpoint, host.File.Parameters).Select(a => a.ToString()));
        }

        [Fact]
        public void ValidateReportsMissingSettings()
        {
            var join = Samples.Load("join");
            join.File.Parameters.Remove("On");
            Assert.Contains("Error 1: No join condition.", join.Agent.Validate(join.File.Parameters));
            var aggregate = Samples.Load("aggregate");
            aggregate.File.Parameters.Remove("GroupBy");
            Assert.Contains("Error 1: Grouping fields are required.", aggregate.Agent.Validate(aggregate.File.Parameters));
        }
    }
}
