/*
 * Holds one comparison between a field of the left record and a field of the right record, parsed
 * from an operator string, and applies it to a pair of records. Every operator is reduced to the
 * sign of the left value's CompareTo result.
 */
using System;
using System.Collections.Generic;

namespace RalvaVik.Join
{
    internal class JoinExpression
    {
        private string LeftParam { get; }

        private JoinOperator Operator { get; }

        private string RightParam { get; }

        public JoinExpression(string leftParam, string op, string rightParam)
        {
            this.LeftParam = leftParam;
            this.RightParam = rightParam;

            // Only the six listed symbols are accepted; anything else, including null, throws at
            // construction rather than on evaluation.
            switch (op)
            {
                case "=":
                    this.Operator = JoinOperator.Equals;
                    break;
                case "!=":
                    this.Operator = JoinOperator.NotEquals;
                    break;
                case "<":
                    this.Operator = JoinOperator.LessThan;
                    break;
                case "<=":
                    this.Operator = JoinOperator.LessThanOrEquals;
                    break;
                case ">":
                    this.Operator = JoinOperator.GreaterThan;
                    break;
                case ">=":
                    this.Operator = JoinOperator.GreaterThanOrEquals;
                    break;
                default:
                    throw new ArgumentException("Invalid operator", nameof(op));
            }
        }

        public bool Evaluate(IDictionary<string, object> leftObject, IDictionary<string, object> rightObject)
        {
            // Both keys must be present and the left value must implement IComparable, or this
            // throws; for built-in types CompareTo also throws if right is of another type. For
            // example, left 5 and right 3 with "<" give a positive CompareTo result, so the result
            // is false.
            var left = (IComparable)leftObject[this.LeftParam];
            var right = rightObject[this.RightParam];

            switch (this.Operator)
            {
                case JoinOperator.Equals:
                    return left.CompareTo(right) == 0;
                case JoinOperator.NotEquals:
                    return left.CompareTo(right) != 0;
                case JoinOperator.LessThan:
                    return left.CompareTo(right) < 0;
                case JoinOperator.LessThanOrEquals:
                    return left.CompareTo(right) <= 0;
                case JoinOperator.GreaterThan:
                    return left.CompareTo(right) > 0;
                case JoinOperator.GreaterThanOrEquals:
                    return left.CompareTo(right) >= 0;
                default:
                    throw new Exception("Invalid operator");
            }
        }
    }
}
