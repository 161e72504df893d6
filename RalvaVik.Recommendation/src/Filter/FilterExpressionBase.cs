using System;
using Newtonsoft.Json.Linq;
using RalvaVik.ExpressionParser;
using Types = RalvaVik.ExpressionParser.Enums.Types;

namespace RalvaVik.Filter
{
    /// <summary>
    /// A rule's filter: a condition in the expression language, where {Field.Name} is the event's
    /// property Name. The condition is read against each event's own fields, so a malformed filter
    /// or an unknown field throws from Evaluate.
    /// </summary>
    public class FilterExpressionBase
    {
        private readonly string condition;

        public FilterExpressionBase(string condition)
        {
            this.condition = condition;
        }

        /// <summary>True when the condition evaluates to true for the event.</summary>
        public bool Evaluate(JObject evt)
        {
            var context = new Context();
            foreach (var property in evt.Properties())
            {
                if (property.Value is JValue value)
                    context.Set("{Field." + property.Name + "}", value.Value, TypeOf(value));
            }
            return true.Equals(new RalvaVik.ExpressionParser.Parser(condition, context).Evaluate());
        }

        private static Types TypeOf(JValue value)
        {
            switch (value.Type)
            {
                case JTokenType.Integer: return Types.Long;
                case JTokenType.Float: return Types.Double;
                case JTokenType.Boolean: return Types.Boolean;
                case JTokenType.Date: return Types.DateTime;
                default: return Types.String;
            }
        }
    }
}
