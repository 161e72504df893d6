/*
 * Builds and evaluates binary operator nodes. CreateExpressionTree takes the flat list the parser
 * collects, with values at even positions and operators between them. It splits the list
 * recursively at the loosest-binding operator, so the tree follows priority, and it types each
 * node through ReturnType. When evaluated, GetValue reads both children and sends arithmetic to
 * MathOperation and ordering comparisons to Equality; these two read their operands again and
 * convert them to double or DateTime. Equality, inequality and the logical operators use the
 * values read up front.
 */
using System;
using System.Linq;
using RalvaVik.ExpressionParser.Enums;
 
namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeOperand : ExpressionNodeBase
    {
        private ExpressionNodeBase LeftExpression { get; set; }
        private Enums.Operand Operand { get; set; }
        private ExpressionNodeBase RightExpression { get; set; }
 
        /// <summary>
        /// returnType comes from ReturnType applied to the children's types, so the node's declared
        /// type is fixed when the tree is built.
        /// </summary>
        public ExpressionNodeOperand(ExpressionNodeBase leftExpression, Enums.Operand operand, ExpressionNodeBase rightExpression, Enums.Types returnType)
            : base(returnType)
        {
            LeftExpression = leftExpression;
            RightExpression = rightExpression;
            Operand = operand;
        }
 
        /// <summary>
        /// Expects an odd-length array such as [a, *, b, +, c], where even slots hold nodes and odd
        /// slots hold Operand values; a single element is returned unchanged.
        /// </summary>
        public static ExpressionNodeBase CreateExpressionTree(object[] expression)
        {
            for (int i = 0; i < expression.Length; i++)
            {
                // A node in an odd slot means two values stood side by side with no operator
                // between them.
                if (i % 2 != 0 && expression[i] is ExpressionNodeBase)
                    throw new Exception("Unknown expression: values must be separated by operands");
            }
 
            // An even length means the last element is an operator with nothing after it.
            if (expression.Length % 2 != 1)
            {
                throw new Exception("Unknown expression: expression may not end with an operation.");
            }
 
            if (expression.Length == 1)
            {
                return expression[0] as ExpressionNodeBase;
            }
            else
            {
                int splitIndex = -1;
                int splitPriority = -1;
                // Like is only a starting value: every operator's priority is at least 3, which
                // exceeds -1, so the first pass of the loop always replaces it.
                Enums.Operand splitOperand = Enums.Operand.Like;
                for (int i = 1; i < expression.Length; i += 2)
                {
                    var operand = (Enums.Operand)expression[i];
                    var operandPriority = operand.Priority();
                    // >= keeps the rightmost of several equal-priority operators. For a-b-c,
                    // that gives (a-b) - c, which is left-grouping.
                    if (operandPriority >= splitPriority)
                    {
                        splitIndex = i;
                        splitPriority = operandPriority;
                        splitOperand = operand;
                    }
                }
 
                // Worked example: for [a, *, b, +, c] the priorities are 3 and 4, so splitIndex is
                // 3. The left part [a, *, b] becomes a * b and the right part [c] stays a leaf,
                // giving (a * b) + c.
                var leftExpression = CreateExpressionTree(expression.Take(splitIndex).ToArray());
                var rightExpression = CreateExpressionTree(expression.Skip(splitIndex + 1).ToArray());
 
                // ReturnType throws here when the two sides' types do not suit the operator, for
                // example a string subtracted from a number.
                return new ExpressionNodeOperand(leftExpression, splitOperand, rightExpression, splitOperand.ReturnType(leftExpression.Type, rightExpression.Type));
            }
        }
 
        /// <summary>
        /// Both children are evaluated before the switch, so the right side of Or and And is
        /// computed even when the left side alone decides the result.
        /// </summary>
        public override object GetValue(Context context, string name)
        {
            var left = LeftExpression.GetValue(context, name);
            var right = RightExpression.GetValue(context, name);
            switch (Operand)
            {
                case Enums.Operand.Add :
                    return MathOperation(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.Subtract :
                    return MathOperation(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.Divide :
                    return MathOperation(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.Multiply :
                    return MathOperation(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.Mod :
                    return MathOperation(LeftExpression, RightExpression, Operand, context, name);
 
                // Equality and Inequality compare the two values' string forms, so values of
                // different types count as equal when they print the same text.
                case Enums.Operand.Equality:
                    return (left.ToString() == right.ToString());
                case Enums.Operand.Inequality:
                    return (left.ToString() != right.ToString());
 
                // Ordering comparisons go to Equality, which accepts two numeric sides or two
                // DateTime sides and throws for any other pairing.
                case Enums.Operand.GreaterThan:
                    return Equality(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.GreaterThanOrEquals:
                    return Equality(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.LessThan:
                    return Equality(LeftExpression, RightExpression, Operand, context, name);
                case Enums.Operand.LessThanOrEquals:
                    return Equality(LeftExpression, RightExpression, Operand, context, name);
 
                case Enums.Operand.Or:
                    return Convert.ToBoolean(left) || Convert.ToBoolean(right);
                case Enums.Operand.And:
                    return Convert.ToBoolean(left) && Convert.ToBoolean(right);
 
                default :
                    throw new InvalidOperationException("Unrecognised operand when evaluating expression");
            }
        }
 
        /// <summary>
        /// Each comparison converts both sides to double when both node types are numeric, so a
        /// Long and a Double compare by value. When both are DateTime it converts them to DateTime
        /// instead. Each side is read again through GetValue here.
        /// </summary>
        private bool Equality(ExpressionNodeBase left, ExpressionNodeBase right, Enums.Operand operand, Context context, string name)
        {
            switch  (operand)
            {
                case Enums.Operand.GreaterThan:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) > Convert.ToDouble(right.GetValue(context, name));
                    else if (left.Type == Enums.Types.DateTime && right.Type == Enums.Types.DateTime)
                        return Convert.ToDateTime(left.GetValue(context, name)) > Convert.ToDateTime(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.GreaterThanOrEquals:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) >= Convert.ToDouble(right.GetValue(context, name));
                    else if (left.Type == Enums.Types.DateTime && right.Type == Enums.Types.DateTime)
                        return Convert.ToDateTime(left.GetValue(context, name)) >= Convert.ToDateTime(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.LessThan:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) < Convert.ToDouble(right.GetValue(context, name));
                    else if (left.Type == Enums.Types.DateTime && right.Type == Enums.Types.DateTime)
                        return Convert.ToDateTime(left.GetValue(context, name)) < Convert.ToDateTime(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.LessThanOrEquals:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) <= Convert.ToDouble(right.GetValue(context, name));
                    else if (left.Type == Enums.Types.DateTime && right.Type == Enums.Types.DateTime)
                        return Convert.ToDateTime(left.GetValue(context, name)) <= Convert.ToDateTime(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                default:
                    throw new InvalidOperationException("Unrecognised operand when evaluating expression");
            }
        }
 
        /// <summary>
        /// Every numeric result is computed and returned as a double, whatever the node's declared
        /// type; for example, 7 % 3 with two Long operands returns the double 1. Add with two
        /// String sides joins their string forms instead.
        /// </summary>
        private object MathOperation(ExpressionNodeBase left, ExpressionNodeBase right, Enums.Operand operand, Context context, string name)
        {
            switch (operand)
            {
                case Enums.Operand.Add:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) + Convert.ToDouble(right.GetValue(context, name));
                    else if (left.Type == Enums.Types.String && right.Type == Enums.Types.String)
                        return left.GetValue(context, name).ToString() + right.GetValue(context, name).ToString();
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.Subtract:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) - Convert.ToDouble(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.Multiply:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) * Convert.ToDouble(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                // Both operands are doubles at this point, so dividing by zero gives infinity or
                // NaN rather than throwing.
                case Enums.Operand.Divide:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) / Convert.ToDouble(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                case Enums.Operand.Mod:
                    if (left.Type.IsNumeric() && right.Type.IsNumeric())
                        return Convert.ToDouble(left.GetValue(context, name)) % Convert.ToDouble(right.GetValue(context, name));
                    else
                        throw new InvalidOperationException();
                default:
                    throw new InvalidOperationException("Unrecognised operand when evaluating expression");
            }
        }
    }
}
