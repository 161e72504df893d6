/*
 * Tests join conditions between a left and a right record and builds the combined output objects.
 * When OutputOnce is set, Evaluate first rejects any pair where a side that is not context data
 * has already matched; it then requires every ON expression to hold. Combine projects each side
 * through its alias map into one JObject. Callers queue results with AddToOutputBatch, and
 * FetchOutputBatch hands over the queued batch and starts an empty one.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using RalvaVik.Join.Context;

namespace RalvaVik.Join
{
    internal class LeftSideEvaluator : IJoinEvaluator
    {
        readonly IEnumerable<JoinExpression> OnExpressions;
        readonly bool OutputOnce;

        IReadOnlyDictionary<string, string> LeftAliases;
        IReadOnlyDictionary<string, string> RightAliases;
        JArray eventCache = null;

        public LeftSideEvaluator(IEnumerable<JoinExpression> expressions, bool outputOnce,
            IReadOnlyDictionary<string, string> leftAliases, IReadOnlyDictionary<string, string> rightAliases)
        {
            OnExpressions = expressions;
            OutputOnce = outputOnce;
            LeftAliases = leftAliases;
            RightAliases = rightAliases;
            eventCache= new JArray();
        }

        public bool Evaluate(IJoinData thisSide, IJoinData otherSide, bool isOuterEvalOnContext)
        {
            // With OutputOnce, an already-matched side blocks the pair unless this is an outer
            // evaluation on context; ContextJoinData sides never count as matched here.
            if (OutputOnce && !isOuterEvalOnContext)
            {
                var isLeftMatched = !typeof(ContextJoinData).Equals(thisSide.GetType()) && thisSide.IsMatched;
                var isRightMatched = !typeof(ContextJoinData).Equals(otherSide.GetType()) && otherSide.IsMatched;
                if (isLeftMatched || isRightMatched) return false;
            }

            var leftValue = thisSide.Value;
            var rightValue = otherSide.Value;
            // Expressions are ANDed and stop at the first false; an empty list matches every pair.
            foreach (var expr in OnExpressions)
            {
                if (!expr.Evaluate(leftValue, rightValue)) return false;
            }
            return true;
        }

        public JObject Combine(IJoinData thisSide, IJoinData otherSide)
        {
            var leftValue = thisSide != null ? thisSide.Value : null;
            var rightValue = otherSide != null ? otherSide.Value : null;
            var obj = new JObject();
            foreach (var kvp in LeftAliases)
            {
                // Each alias key takes the property named by its value; a null side gives null for
                // all its aliases. Keys must be distinct across both maps, since JObject.Add
                // throws on a duplicate name.
                obj.Add(new JProperty(kvp.Key, leftValue != null ? leftValue[kvp.Value] : null));
            }
            foreach (var kvp in RightAliases)
            {
                obj.Add(new JProperty(kvp.Key, rightValue != null ? rightValue[kvp.Value] : null));
            }

            return obj;
        }

        public void AddToOutputBatch(JObject obj)
        {
            eventCache.Add(obj);
        }
        public JArray FetchOutputBatch()
        {
            // Swapping in a new array means later adds never touch the batch already returned.
            var result = eventCache;
            eventCache = new JArray();
            return result;
        }
    }
}
