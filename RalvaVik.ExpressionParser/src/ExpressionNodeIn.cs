/*
 * Tests whether a value equals any entry in a list and produces a Boolean; the parser builds it
 * when the word in follows a value.
 */
using System;
using RalvaVik.ExpressionParser.Enums;
namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeIn : ExpressionNodeBase
    {
        private ExpressionNodeBase Value { get; set; }
        private ExpressionNodeBase[] Arguments { get; set; }
 
        public ExpressionNodeIn(ExpressionNodeBase lVal, ExpressionNodeBase[] arguments)
            : base(Enums.Types.Boolean)
        {
            // Arguments are checked when the node is built: with ValidateArgumentType(true) when
            // the tested value is numeric, otherwise against the tested value's own type.
            if (lVal.Type.IsNumeric())
            {
                for (int i = 0; i < arguments.Length; i++)
                    arguments[i].ValidateArgumentType(true);
            }
            else
            {
                for (int i = 0; i < arguments.Length; i++)
                    arguments[i].ValidateArgumentType(lVal.Type);
            }
            this.Value = lVal;
            this.Arguments = arguments;
        }
 
        public override object GetValue(Context context, string name)
        {
            // The tested value is computed once and reused for every comparison. For example, 5 in
            // (4, 5.0) converts both sides to double and returns true at the second entry.
            var lVal = Value.GetValue(context, name);
            // Scans the arguments in order and stops at the first match; an empty list gives
            // false. Numbers compare as numbers, other types by equality.
            for (int i = 0; i < Arguments.Length; i++)
            {
                var arg = Arguments[i].GetValue(context, name);
                if (Value.Type.IsNumeric() ? Convert.ToDouble(arg) == Convert.ToDouble(lVal) : Equals(arg, lVal))
                    return true;
            }
            return false;
        }
    }
}
