/*
 * Leaf node that returns a fixed value of a declared type, ignoring the context and name.
 */
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeConstant : ExpressionNodeBase
    {

        public object Value { get; private set; }

        public ExpressionNodeConstant(Types type, object value) : base(type)
        {
            Value = value;
        }

        public override object GetValue(Context context, string name)
        {
            return Value;
        }
    }
}
