/*
 * Handles records arriving on the right side by passing them to a shared LeftSideEvaluator with
 * the arguments swapped, so conditions and output always see left then right. Batch calls reach
 * that evaluator's single cache.
 */
using Newtonsoft.Json.Linq;

namespace RalvaVik.Join
{
    internal class RightSideEvaluator : IJoinEvaluator
    {
        LeftSideEvaluator Implementation { get; }

        public RightSideEvaluator(LeftSideEvaluator impl)
        {
            Implementation = impl;
        }

        public bool Evaluate(IJoinData thisSide, IJoinData otherSide, bool isOuterEvalOnContext)
        {
            // Here thisSide is the right record, so it goes second to fit the (left, right) order.
            return Implementation.Evaluate(otherSide, thisSide, isOuterEvalOnContext);
        }

        public JObject Combine(IJoinData thisSide, IJoinData otherSide)
        {
            return Implementation.Combine(otherSide, thisSide);
        }

        public void AddToOutputBatch(JObject obj)
        {
            Implementation.AddToOutputBatch(obj);
        }

        public JArray FetchOutputBatch()
        {
            return Implementation.FetchOutputBatch();
        }
    }
}
