// Stand-in for the app-designer server: holds its data in memory, loaded at start from
// appdesigner.data.json (or --data <file>), and answers each route from that data and from what
// earlier calls changed. It serialises the client's own models, so the client reads them back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using AppDesigner.Integration.Api.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AppDesigner.StandIn
{
    /// <summary>The data file: the key that bearer tokens must carry, and the server's records.</summary>
    public class Data
    {
        public string Key { get; set; }
        public List<Recommendation> Recommendations { get; set; } = new List<Recommendation>();
        public List<RecommendationVersion> Versions { get; set; } = new List<RecommendationVersion>();
        public List<Rule> Rules { get; set; } = new List<Rule>();
        public List<Form> Forms { get; set; } = new List<Form>();
        public List<Control> Controls { get; set; } = new List<Control>();
        public List<RecommendationAlert> Alerts { get; set; } = new List<RecommendationAlert>();
        public List<ActionRequest> ActionRequests { get; set; } = new List<ActionRequest>();

        /// <summary>
        /// Joins the records to each other, and moves every alert and request time by one offset
        /// so that the newest alert of the file was created at <paramref name="now"/>.
        /// </summary>
        public void Link(DateTime now)
        {
            var offset = now - (Alerts.Max(a => a.CreatedTime) ?? now);
            foreach (var rule in Rules)
                rule.Recommendation = Versions.FirstOrDefault(v => v.RecommendationId == rule.RecommendationId && v.Version == rule.RecommendationVersion);
            foreach (var alert in Alerts)
            {
                alert.CreatedTime += offset;
                alert.ResolvedTime += offset;
                alert.Rule = Rules.First(r => r.Id == alert.RuleId);
                alert.ControlValue = alert.ControlValue ?? new List<ControlValue>();
                foreach (var value in alert.ControlValue)
                {
                    value.LastModified += offset;
                    value.AlertId = alert.Id;
                    value.Control = Controls.First(c => c.Id == value.ControlId);
                }
            }
            foreach (var request in ActionRequests)
            {
                request.Requested += offset;
                request.Alert = Alerts.First(a => a.Id == request.AlertId);
            }
        }

        public IEnumerable<Control> RuleControls(Rule rule) =>
            Controls.Where(c => c.FormId == rule.FormId && (rule.FormVersion == null || c.FormVersion == rule.FormVersion));
    }

    /// <summary>The hub that the Trigger agent connects to and registers with.</summary>
    public class IntegrationHub : Hub
    {
        public Task RegisterRecommendationAgent(long agentId) => Groups.AddToGroupAsync(Context.ConnectionId, "agent-" + agentId);
    }

    public static class StandInServer
    {
        private const int Open = 0, Resolved = 1;
        private static readonly JsonSerializerSettings Json = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore, ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddSignalR();
            var app = builder.Build();
            var data = JsonConvert.DeserializeObject<Data>(System.IO.File.ReadAllText(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "appdesigner.data.json")));
            data.Link(DateTime.UtcNow);

            // Every route and the hub need a bearer token "{id}.{key}" whose key is the data file's.
            app.Use(async (context, next) =>
            {
                var header = context.Request.Headers.Authorization.ToString();
                var token = header.StartsWith("Bearer ") ? header.Substring(7) : context.Request.Query["access_token"].ToString();
                if (token.Substring(token.IndexOf('.') + 1) != data.Key)
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    await context.Response.WriteAsync("The key is not valid.");
                    return;
                }
                await next();
            });
            app.MapHub<IntegrationHub>("/hubs/integration");

            void Map(string operation, Func<HttpRequest, JToken, object> answer, bool post = false)
            {
                Delegate handler = async (HttpRequest request) =>
                {
                    var text = await new StreamReader(request.Body).ReadToEndAsync();
                    var body = string.IsNullOrWhiteSpace(text) ? null : JToken.Parse(text);
                    // The client sends a string body as a JSON string holding the JSON text.
                    body = body?.Type == JTokenType.String ? JToken.Parse((string)body) : body;
                    lock (data)
                    {
                        var result = answer(request, body);
                        return result as IResult ?? Results.Content(JsonConvert.SerializeObject(result, Json), "application/json");
                    }
                };
                if (post)
                    app.MapPost("/api/integration/" + operation, handler);
                else
                    app.MapGet("/api/integration/" + operation, handler);
            }

            RecommendationAlert Alert(HttpRequest r) => data.Alerts.FirstOrDefault(a => a.Id == Long(r, "alertId"));
            bool Resolve(IEnumerable<RecommendationAlert> alerts)
            {
                var open = alerts.Where(a => a.Status == Open).ToList();
                open.ForEach(a => { a.Status = Resolved; a.ResolvedTime = DateTime.UtcNow; });
                return open.Count > 0;
            }

            Map("GetRecommendationCategories", (r, b) => data.Recommendations.Where(x => Longs(r, "recommendationIds").Count == 0 || Longs(r, "recommendationIds").Contains(x.Id.Value)));
            Map("GetAllRecommendations", (r, b) => data.Rules.Where(x => x.RecommendationId == Long(r, "recommendationId")
                && (Longs(r, "ruleIds").Count == 0 || Longs(r, "ruleIds").Contains(x.Id.Value)) && (Long(r, "version") == null || x.RecommendationVersion == Long(r, "version"))));
            Map("GetRecommendationsWithLikeFields", (r, b) =>
            {
                var names = data.RuleControls(data.Rules.First(x => x.Id == Long(r, "ruleId"))).Select(c => c.Name).ToHashSet();
                return data.Rules.Where(x => x.RecommendationId == Long(r, "recommendationId") && names.SetEquals(data.RuleControls(x).Select(c => c.Name)));
            });
            Map("GetRecommendations", (r, b) => data.Rules.Where(x => x.IsSoftDeleted != true && x.Recommendation != null));
            Map("GetControls", (r, b) => data.Rules.Where(x => x.Id == Long(r, "ruleId")).SelectMany(data.RuleControls));
            Map("GetRecommendationAlerts", (r, b) => data.Alerts.Where(a => Longs(r, "ruleIds").Contains(a.RuleId.Value)
                && (Bool(r, "resolved") == null || (a.Status == Resolved) == Bool(r, "resolved"))
                && (string.IsNullOrEmpty(r.Query["entityId"]) || a.EntityId == r.Query["entityId"])
                && (!(Long(r, "lastXDays") > 0) || a.CreatedTime >= DateTime.UtcNow.AddDays(-Long(r, "lastXDays").Value))));
            Map("TriggerRecommendationAlert", (r, b) =>
            {
                var rule = data.Rules.FirstOrDefault(x => x.Id == Long(r, "ruleId"));
                if (rule == null)
                    return new TriggerRecommendationAlertResponse { ResponseCode = "ERR_RULE_NOT_FOUND" };
                var alert = data.Alerts.FirstOrDefault(a => a.RuleId == rule.Id && a.EntityId == r.Query["entityId"] && a.Status == Open);
                var isNew = alert == null;
                if (isNew)
                {
                    alert = new RecommendationAlert
                    {
                        Id = data.Alerts.Max(a => a.Id) + 1, RuleId = rule.Id, Rule = rule, EntityId = r.Query["entityId"], Status = Open,
                        Title = rule.Title, Description = rule.Description, CreatedTime = DateTime.UtcNow, ControlValue = new List<ControlValue>(),
                        AlertData = new List<AlertData> { new AlertData { Data = b?.ToString(Formatting.None), Timestamp = DateTime.UtcNow } }
                    };
                    data.Alerts.Add(alert);
                }
                return new TriggerRecommendationAlertResponse { ResponseCode = "OK", Id = alert.Id, CreatedTime = alert.CreatedTime, IsNew = isNew };
            }, true);
            Map("ResolveRecommendation", (r, b) => Resolve(data.Alerts.Where(a => a.RuleId == Long(r, "ruleId") && a.EntityId == r.Query["entityId"])), true);
            Map("ResolveRecommendationAlert", (r, b) => Alert(r) == null ? Results.NotFound() : (object)Resolve(new[] { Alert(r) }), true);
            Map("UpdateRecomAlert", (r, b) =>
            {
                var alert = Alert(r);
                if (alert == null)
                    return Results.NotFound();
                alert.Comments = r.Query["comments"];
                alert.Helpful = Bool(r, "helpful");
                return true;
            }, true);
            Map("UpdateRecommendationAlertFields", (r, b) =>
            {
                var alert = Alert(r);
                if (alert == null)
                    return Results.NotFound();
                foreach (var control in data.RuleControls(alert.Rule).Where(c => b?[c.Name] != null))
                {
                    var value = alert.ControlValue.FirstOrDefault(v => v.ControlId == control.Id);
                    if (value == null)
                        alert.ControlValue.Add(value = new ControlValue { ControlId = control.Id, AlertId = alert.Id, Control = control });
                    value.Value = b[control.Name].Type == JTokenType.Null ? null : b[control.Name].ToString();
                    value.LastModified = DateTime.UtcNow;
                }
                return Results.NoContent();
            }, true);

            Map("GetForms", (r, b) => data.Forms);
            Map("GetRecommendationsWithForms", (r, b) => data.Recommendations.Where(x => data.Rules.Any(y => y.RecommendationId == x.Id && y.FormId != null)));
            Map("GetRecommendationsWithFormId", (r, b) => data.Recommendations.Where(x => data.Rules.Any(y => y.RecommendationId == x.Id && y.FormId == Long(r, "formId"))));
            Map("GetRulesWithForms", (r, b) => data.Rules.Where(x => x.FormId != null
                && (Long(r, "recId") == null || x.RecommendationId == Long(r, "recId")) && (Long(r, "recVersion") == null || x.RecommendationVersion == Long(r, "recVersion"))));
            Map("GetActionRequests", (r, b) => data.ActionRequests.Where(a => a.Status == "Pending" && a.Id > (Long(r, "checkpoint") ?? 0)
                && (Long(r, "recommendationId") == null || a.Alert.Rule.RecommendationId == Long(r, "recommendationId"))
                && (Longs(r, "recommendationIds").Count == 0 || Longs(r, "recommendationIds").Contains(a.Alert.Rule.RecommendationId.Value))
                && (Long(r, "recommendationVersion") == null || a.Alert.Rule.RecommendationVersion == Long(r, "recommendationVersion"))
                && (Longs(r, "recommendationVersions").Count == 0 || Longs(r, "recommendationVersions").Contains(a.Alert.Rule.RecommendationVersion.Value))
                && (Long(r, "ruleId") == null || a.Alert.RuleId == Long(r, "ruleId"))
                && (Longs(r, "ruleIds").Count == 0 || Longs(r, "ruleIds").Contains(a.Alert.RuleId.Value))
                && (Long(r, "formId") == null || a.Alert.Rule.FormId == Long(r, "formId"))).OrderBy(a => a.Id));
            Map("CloseActionRequest", (r, b) =>
            {
                var request = data.ActionRequests.FirstOrDefault(a => a.Id == Long(r, "actionId"));
                if (request == null)
                    return Results.NotFound();
                request.Status = "Closed";
                request.Completed = DateTime.UtcNow;
                return Results.NoContent();
            }, true);
            return app;
        }

        private static long? Long(HttpRequest request, string name) => long.TryParse(request.Query[name], out var value) ? value : (long?)null;

        private static List<long> Longs(HttpRequest request, string name) => request.Query[name].Select(long.Parse).ToList();

        private static bool? Bool(HttpRequest request, string name) => bool.TryParse(request.Query[name], out var value) ? value : (bool?)null;
    }
}
