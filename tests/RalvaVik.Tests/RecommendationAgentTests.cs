/*
 * These tests run the recommendation agents (trigger, read, resolve, update, metrics and the
 * action request agents) against a StandIn. Each test creates its own StandIn and disposes it when
 * the test ends. server.Load builds a host from a named sample, and server.Client reads the
 * StandIn's stored alerts and action requests afterwards to check what the agents changed.
 * Template checks find controls in the template JSON by Key.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AgentHost;
using AppDesigner.Integration.Api;
using Newtonsoft.Json.Linq;
using XMIoT.Framework;
using Xunit;

namespace RalvaVik.Tests
{
    public class RecommendationAgentTests
    {
        /// <summary>
        /// Agents can publish on more than one endpoint, such as Output and Summary, so rows are
        /// filtered by endpoint before being flattened.
        /// </summary>
        private static List<JToken> Rows(List<OnPublishArgs> published, string endpoint = "Output") =>
            published.Where(p => p.Endpoint == endpoint).SelectMany(p => p.Values).ToList();

        /// <summary>
        /// Searches every nested object of the template JSON, so controls inside groups are found
        /// too. Single throws if no control, or more than one, has the key.
        /// </summary>
        private static JObject Control(Host host, string key) =>
            JObject.Parse(host.Template()).Descendants().OfType<JObject>().Single(c => (string)c["Key"] == key);

        [Fact]
        public void TriggerRaisesRepeatsAndAutoResolvesAlerts()
        {
            using var server = new StandIn();
            var errors = new List<OnErrorArgs>();
            var host = server.Load("trigger");
            host.Error += errors.Add;
            // The second Depot 1 row is the same alert raised again: NotificationIsNew is False
            // and the NotificationID matches the first row. The stored Depot 1 alert afterwards
            // has Status 1.
            var rows = Rows(Samples.Run(host, "trigger"));

            Assert.Empty(errors);
            Assert.Equal(new[] { "Depot 1:Too warm:True", "Depot 2:Low headroom:True", "Depot 1:Too warm:False", "Depot 3:Freezing:True", "Depot 3:Pressure lost:True" },
                rows.Select(r => $"{r["Site"]}:{r["RuleName"]}:{r["NotificationIsNew"]}"));
            Assert.Equal(rows[0]["NotificationID"], rows[2]["NotificationID"]);
            Assert.Equal("Temperature too high", (string)rows[0]["RuleTitle"]);
            var depot1 = server.Client.GetRecommendationAlerts(new long?[] { 11 }, null, "Depot 1").Single();
            Assert.Equal(1, depot1.Status);
        }

        [Fact]
        public void TriggerStartWaitsForTheServerUntilDestroyed()
        {
            var host = Samples.Load("trigger");
            // The agent cannot reach the server at this address. Start keeps running past one
            // second and returns only after Destroy.
            host.File.Parameters["Url"] = "http://127.0.0.1:1";
            host.Agent.Create(new Configuration { Parameters = host.File.Parameters });
            var start = Task.Run(host.Agent.Start);
            Assert.False(start.Wait(1000));
            host.Agent.Destroy();
            Assert.True(start.Wait(5000));
        }

        [Fact]
        public void ReadPublishesAlertsWithFieldsAndSummary()
        {
            using var server = new StandIn();
            var published = Samples.Run(server.Load("read"));
            var south = Rows(published).Single(r => (string)r["EntityId"] == "South");
            Assert.Equal("Cold chain", (string)south["RecommendationName"]);
            Assert.Equal("Ann", (string)south["Inspector"]);
            Assert.Equal(6, Rows(published).Count);
            var summary = Rows(published, "Summary");
            // The Summary endpoint has a Too warm row with IntervalIndex -1 and TotalCount 1.
            Assert.Contains(summary, s => (string)s["RuleName"] == "Too warm" && (int)s["IntervalIndex"] == -1 && (int)s["TotalCount"] == 1);

            var allFields = server.Load("read");
            // Without AdditionalFields, a published row's property names must equal the declared
            // output attributes exactly.
            allFields.File.Parameters.Remove("AdditionalFields");
            var declared = allFields.Agent.GetOutputAttributes("Output", allFields.File.Parameters).Select(a => a.Name).OrderBy(n => n);
            Assert.Equal(declared, ((JObject)Rows(Samples.Run(allFields)).First()).Properties().Select(p => p.Name).OrderBy(n => n));
        }

        [Fact]
        public void ResolveClosesAlertsNamedInEvents()
        {
            using var server = new StandIn();
            var forwarded = Rows(Samples.Run(server.Load("resolve"), "resolve"));
            Assert.Equal(2, forwarded.Count);
            // Querying rules 11 and 12 with the true flag returns alerts 1 to 4 after the run.
            var resolved = server.Client.GetRecommendationAlerts(new long?[] { 11, 12 }, true).Select(a => a.Id);
            Assert.Equal(new long?[] { 1, 2, 3, 4 }, resolved.OrderBy(i => i));
        }

        [Fact]
        public void UpdateWritesCommentsAndControlValues()
        {
            using var server = new StandIn();
            Samples.Run(server.Load("update"), "update");
            var alert = server.Client.GetRecommendationAlerts(new long?[] { 11 }, false, "North").Single();
            Assert.Equal("Door was left open", alert.Comments);
            // Control values are stored as text, so the number reads "11.2" and the bool reads
            // "True".
            Assert.Equal("11.2", alert.ControlValue.Single(v => v.Control.Name == "Measured Temperature").Value);
            Assert.Equal("True", alert.ControlValue.Single(v => v.Control.Name == "Door Closed").Value);

            var errors = new List<OnErrorArgs>();
            var unknown = server.Load("update");
            unknown.Error += errors.Add;
            // An event whose NotificationID 999 matches no alert raises exactly one error.
            unknown.Run(new[] { "{\"endpoint\": \"Input\", \"events\": [{\"NotificationID\": 999, \"Inspector\": \"Dana\"}]}" });
            Assert.Single(errors);
        }

        [Fact]
        public void MetricsCountsFilledFieldsPerDay()
        {
            using var server = new StandIn();
            var rows = Rows(Samples.Run(server.Load("metrics")));
            // Index counts down from 3 to 0. Measured Temperature counts of 1, 0, 1 give Down at
            // the second row (1 to 0) and Up at the third (0 to 1).
            Assert.Equal(new[] { 3, 2, 1, 0 }, rows.Select(r => (int)r["Index"]));
            Assert.Equal(new[] { 1, 1, 1, 0 }, rows.Select(r => (int)r["Inspector_Count"]));
            Assert.Equal(new[] { 1, 0, 1, 0 }, rows.Select(r => (int)r["Measured Temperature_Count"]));
            Assert.Equal("Down", (string)rows[1]["Measured Temperature_ChangeDirection"]);
            Assert.Equal("Up", (string)rows[2]["Measured Temperature_ChangeDirection"]);
        }

        [Fact]
        public void MetricsAveragesTimeBetweenFields()
        {
            using var server = new StandIn();
            var rows = Rows(Samples.Run(server.Load("metricstime")));
            var inspector = rows.Where(r => (string)r["Metric"] == "CreatedTimeToInspector").ToList();
            // TransitionAverage is null for the last index, where nothing has both times.
            Assert.Equal(new double?[] { 2.0, 3.0, 1.5, null }, inspector.Select(r => (double?)r["TransitionAverage"]));
            Assert.Equal(3.0, (double)rows.Single(r => (string)r["Metric"] == "CreatedTimeToResolvedTime" && (int)r["Index"] == 3)["TransitionAverage"]);
        }

        [Fact]
        public void GetActionRequestsPublishesPendingOnceThenCloseRemovesThem()
        {
            using var server = new StandIn();
            var byRecommendation = Samples.Run(server.Load("getactionrequests"));
            // Searching by recommendation publishes requests 1 and 3 in a single batch. Searching
            // by form publishes request 2.
            Assert.Equal(new long[] { 1, 3 }, byRecommendation.Single().Values.Select(r => (long)r["RequestId"]));
            var byForm = Samples.Run(server.Load("getactionrequestsform"));
            Assert.Equal("Open relief valve", (string)server.Client.GetActionRequests(checkpoint: 1).First().ActionName);
            Assert.Equal(2L, (long)byForm.Single().Values.Single()["RequestId"]);

            // After the close run forwards two events, getactionrequests publishes nothing more,
            // and only request 2 remains on the server.
            var closed = Rows(Samples.Run(server.Load("closeactionrequest"), "closeactionrequest"));
            Assert.Equal(2, closed.Count);
            Assert.Empty(Samples.Run(server.Load("getactionrequests")));
            Assert.Equal(new long?[] { 2 }, server.Client.GetActionRequests().Select(a => a.Id));
        }

        [Theory]
        [InlineData("trigger", "EntityIdAttribute", "Output", "NotificationID:Long")]
        [InlineData("read", "RuleIds", "Summary", "TotalCount:Int")]
        [InlineData("resolve", "AlertIdAttribute", "Output", "NotificationID:Long")]
        [InlineData("update", "RuleIds", "Output", "Door Closed:Boolean")]
        [InlineData("metrics", "CountFields", "Output", "Inspector_Count:Double")]
        [InlineData("getactionrequestsform", "FormId", "Output", "RequestId:Long")]
        [InlineData("closeactionrequest", "ActionIdAttr", "Output", "RequestId:Long")]
        public void ConfigurePathListsServerChoices(string agent, string control, string endpoint, string output)
        {
            using var server = new StandIn();
            var host = server.Load(agent);
            // A non-empty Options list shows the control's choices were filled from the server.
            Assert.NotEmpty(Control(host, control)["Options"]);
            Assert.Empty(host.Agent.Validate(host.File.Parameters));
            Assert.Contains(output, host.Agent.GetOutputAttributes(endpoint, host.File.Parameters).Select(a => a.ToString()));
        }

        [Fact]
        public void ConfigureChecksSelectionsAgainstTheInputs()
        {
            using var server = new StandIn();
            var trigger = server.Load("trigger");
            // Validate accepts "Pressure,Humidity", but the template's ColumnsToReturn keeps only
            // "Pressure".
            trigger.File.Parameters["ColumnsToReturn"] = "Pressure,Humidity";
            Assert.Empty(trigger.Agent.Validate(trigger.File.Parameters));
            Assert.Equal("Pressure", (string)Control(trigger, "ColumnsToReturn")["Value"]);

            // The options include RequestId; ValueMemeber is spelt as the framework spells it.
            Assert.Contains("RequestId", Control(server.Load("closeactionrequest"), "ActionIdAttr")["Options"].Select(o => (string)o["ValueMemeber"]));

            var read = server.Load("read");
            read.File.Parameters.Remove("SummaryColumns");
            // Without SummaryColumns, the Summary endpoint declares no attributes.
            Assert.Empty(read.Agent.GetOutputAttributes("Summary", read.File.Parameters));
        }

        [Fact]
        public void WrongKeyAndMissingFormAreReported()
        {
            using var server = new StandIn();
            var host = server.Load("update");
            // A wrong key appears as Unauthorized in the RecommendationId help text instead of as
            // an exception. An unknown recommendation id leaves that help text empty.
            host.File.Parameters["Key"] = "wrong-key";
            Assert.Contains("Unauthorized", (string)Control(host, "RecommendationId")["HelpText"]);

            var staleRecommendation = server.Load("update");
            staleRecommendation.File.Parameters["RecommendationId"] = "999";
            Assert.Equal("", (string)Control(staleRecommendation, "RecommendationId")["HelpText"]);

            var form = server.Load("getactionrequestsform");
            form.File.Parameters.Remove("FormId");
            // A missing FormId is reported by Validate. An unknown FormId leaves the ADUri help
            // text empty.
            Assert.Contains("Error 1: Recommendation Form is not selected.", form.Agent.Validate(form.File.Parameters));
            form.File.Parameters["FormId"] = "999";
            Assert.Equal("", (string)Control(form, "ADUri")["HelpText"]);
        }
    }
}
