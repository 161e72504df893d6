namespace RalvaVik.Filter.Parser
{
    /// <summary>Reads a rule's Filter text into the filter that Trigger evaluates per event.</summary>
    public static class ExpressionReader
    {
        public static FilterExpressionBase Evaluate(string filter)
        {
            return new FilterExpressionBase(filter);
        }
    }
}
