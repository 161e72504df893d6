/*
 * Decides matches, builds combined JSON rows with null for a missing side, and collects them for
 * fetching.
 */
using System;
using Newtonsoft.Json.Linq;

namespace RalvaVik.Join
{
    internal interface IJoinEvaluator
    {
        bool Evaluate(IJoinData thisSide, IJoinData otherSide, Boolean isOuterEvalOnContext);
        JObject Combine(IJoinData thisSide, IJoinData otherSide);
        void AddToOutputBatch(JObject obj);
        JArray FetchOutputBatch();
    }
}
