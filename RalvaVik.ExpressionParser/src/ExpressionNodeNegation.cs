/*
 * Inverts a child's result by converting it with Convert.ToBoolean; the node is typed Boolean
 * whatever the child's type.
 */
using System;
 
namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeNegation : ExpressionNodeBase
    {
        private ExpressionNodeBase Value { get; set; }
 
        public ExpressionNodeNegation(ExpressionNodeBase value)
            : base(Enums.Types.Boolean)
        {
            this.Value = value;
        }
 
        public override object GetValue(Context context, string name) => !Convert.ToBoolean(Value.GetValue(context, name));
    }
}
