/*
 * Checks the filter expression parser and Trigger's variable inlining. A text filter is compiled
 * and evaluated against JSON events, a truncated expression must fail, and ReplaceNested must wrap
 * inlined values in parentheses and reject cycles.
 */
using System;
using System.Collections.Generic;
using AppDesigner.Integration.Api.Models;
using Newtonsoft.Json.Linq;
using RalvaVik.Filter.Parser;
using RalvaVik.Recommendation;
using Xunit;

namespace RalvaVik.Tests
{
    public class RecommendationRuleTests
    {
        [Fact]
        public void FilterMatchesEventsAndReadsVariablesWrittenIntoThem()
        {
            // The two conditions are joined with and: Temperature must exceed Limit and Site must
            // equal North, all read from the event's fields.
            var filter = ExpressionReader.Evaluate("{Field.Temperature} > {Field.Limit} and {Field.Site} == \"North\"");
            Assert.True(filter.Evaluate(JObject.Parse("{\"Site\": \"North\", \"Temperature\": 30.5, \"Limit\": 25}")));
            // 20 is not above 25, so the first condition fails; the next event passes on
            // temperature but fails on Site being South.
            Assert.False(filter.Evaluate(JObject.Parse("{\"Site\": \"North\", \"Temperature\": 20, \"Limit\": 25}")));
            Assert.False(filter.Evaluate(JObject.Parse("{\"Site\": \"South\", \"Temperature\": 30.5, \"Limit\": 25}")));
        }

        [Fact]
        public void MalformedFilterThrows()
        {
            // ThrowsAny accepts any exception type, so the failure may surface either while
            // parsing or while evaluating.
            Assert.ThrowsAny<Exception>(() => ExpressionReader.Evaluate("{Field.Temperature} >").Evaluate(JObject.Parse("{\"Temperature\": 1}")));
        }

        [Fact]
        public void ReplaceNestedInlinesInParenthesesAndCatchesRecursion()
        {
            var variables = new List<RecommendationVariable>
            {
                new RecommendationVariable { Name = "A", Value = "{Variable.B} * 2" },
                new RecommendationVariable { Name = "B", Value = "{Field.T} + 1" },
                new RecommendationVariable { Name = "C", Value = "{Variable.D}" },
                new RecommendationVariable { Name = "D", Value = "{Variable.C} + 1" },
            };
            var trigger = new Trigger();
            // B expands to {Field.T} + 1; the parentheses keep the sum grouped so the outer * 2
            // applies to all of it.
            Assert.Equal("({Field.T} + 1) * 2", trigger.ReplaceNested("{Variable.B} * 2", variables, new List<string> { "A" }));
            // Starting from C, D's value points back to C, which is already in the passed list, so
            // expansion must stop with an error naming C.
            var error = Assert.ThrowsAny<Exception>(() => trigger.ReplaceNested("{Variable.D}", variables, new List<string> { "C" }));
            Assert.Contains("recursive reference to variable 'C'", error.Message);
        }
    }
}
