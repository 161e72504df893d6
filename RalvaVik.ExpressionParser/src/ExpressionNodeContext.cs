/*
 * Leaf node that reads a variable from the given Context by its stored key. The name argument is
 * unused, and a missing variable gives null.
 */
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeContext : ExpressionNodeBase
    {
        private string Name { get; set; }

        public ExpressionNodeContext(string name, Types type) : base(type)
        {
            Name = name;
        }

        public override object GetValue(Context context, string name)
        {
            return context.Get(Name);
        }
    }
}
