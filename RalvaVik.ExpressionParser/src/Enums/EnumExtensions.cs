/*
 * Gives each binary operator a binding priority and a result type, and sorts value types into
 * numeric and whole. The tree builder uses the priority to choose where to split a chain of
 * operators. It uses the result type to type each operator node, so a type mismatch throws while
 * the tree is built rather than when it is evaluated.
 */
using System;
 
namespace RalvaVik.ExpressionParser.Enums
{
    public static class OperandExtensions
    {
        /// <summary>
        /// Lower numbers bind tighter. In a + b * c, * has 3 and + has 4, so + becomes the root and
        /// b * c becomes its right operand. Between, In and Like have no priority and reach the
        /// exception.
        /// </summary>
        public static int Priority(this Operand operand)
        {
            switch (operand)
            {
                case Operand.Multiply:
                case Operand.Divide:
                case Operand.Mod:
                    return 3;
 
                case Operand.Add:
                case Operand.Subtract:
                    return 4;
 
                case Operand.GreaterThan:
                case Operand.GreaterThanOrEquals:
                case Operand.LessThan:
                case Operand.LessThanOrEquals:
                    return 6;
 
                case Operand.Equality:
                case Operand.Inequality:
                    return 7;
 
                case Operand.And:
                    return 11;
 
                case Operand.Or:
                    return 12;
 
                default:
                    throw new Exception("Unrecognised operand when determining operator priority.");
            }
        }
 
        /// <summary>
        /// Arithmetic on numbers takes the widest side, ranked Double, then Long, then Int: Int
        /// with Long gives Long, and Long with Double gives Double. Two strings are accepted only
        /// with Add. Comparisons accept identical types or any two numeric types, so Int against
        /// Double passes but String against Long throws.
        /// </summary>
        public static Types ReturnType(this Operand operand, Types left, Types right)
        {
            switch (operand)
            {
                case Operand.Add:
                case Operand.Subtract:
                case Operand.Multiply:
                case Operand.Divide:
                case Operand.Mod:
                    if (right.IsNumeric() && left.IsNumeric())
                    {
                        if (left == Types.Double || right == Types.Double)
                            return Types.Double;
                        else if (left == Types.Long || right == Types.Long)
                            return Types.Long;
                        else
                            return Types.Int;
                    }
                    else if (left == Types.String && right == Types.String && operand == Operand.Add)
                        return Types.String;
                    else
                        throw new InvalidOperationException("Mathematic operators must be performed on expressions of numeric types.");
 
                case Operand.GreaterThan:
                case Operand.GreaterThanOrEquals:
                case Operand.LessThan:
                case Operand.LessThanOrEquals:
                case Operand.Equality:
                case Operand.Inequality:
                    if (left == right || (left.IsNumeric() && right.IsNumeric()))
                        return Types.Boolean;
                    else
                        throw new InvalidOperationException("Comparison operators must be performed on expressions of the same type, or two numeric types.");
 
                case Operand.Or:
                case Operand.And:
                    if (left == Types.Boolean && right == Types.Boolean)
                        return Types.Boolean;
                    else
                        throw new InvalidOperationException("And/Or can only be performed on Boolean expressions.");
 
                default:
                    throw new NotImplementedException("Unrecognised expression when determining expression result type.");
            }
        }
    }
 
    public static class TypesExtensions
    {
        /// <summary>
        /// Double, Long and Int count as numeric, and of these only Long and Int count as whole.
        /// </summary>
        public static bool IsNumeric(this Types type) => type == Types.Double || type.IsWhole();
        public static bool IsWhole(this Types type) => type == Types.Int || type == Types.Long;
    }
}
