/*
 * Evaluates an inclusive test of whether a value lies between two bounds, returning a Boolean. The
 * constructor checks the bound nodes' types once. GetValue evaluates all three child nodes on
 * every call, comparing them as doubles when the tested value is numeric and as DateTime
 * otherwise.
 */
using System;
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    internal class ExpressionNodeBetween : ExpressionNodeBase
    {
        private ExpressionNodeBase Value { get; set; }
        private ExpressionNodeBase FirstValue { get; set; }
        private ExpressionNodeBase SecondValue { get; set; }

        public ExpressionNodeBetween(ExpressionNodeBase lVal, ExpressionNodeBase[] arguments) : base(Types.Boolean)
        {
            // Exactly two bounds are required. Numeric values need numeric bounds and DateTime
            // values need DateTime bounds; any other value type is accepted without checking its
            // bounds.
            if (arguments.Length != 2)
                throw new ArgumentException("Incorrect number of arguments for between.");
            if (lVal.Type.IsNumeric())
            {
                for (var i = 0; i < arguments.Length; i++)
                    arguments[i].ValidateArgumentType(true);
            }
            else if (lVal.Type == Types.DateTime)
            {
                for (var i = 0; i < arguments.Length; i++)
                    arguments[i].ValidateArgumentType(Types.DateTime);
            }
    

            Value = lVal;
            FirstValue = arguments[0];
            SecondValue = arguments[1];
        }

        public override object GetValue(Context context, string name)
        {

            if (Value.Type.IsNumeric())
            {
                var firstValue = Convert.ToDouble(FirstValue.GetValue(context, name));
                var secondValue = Convert.ToDouble(SecondValue.GetValue(context, name));

                // Bounds may come in either order. For bounds 10 and 5 with a value of 7, the swap
                // gives 5 and 10 and the result is true, as it is for a value equal to either
                // bound.
                if (firstValue > secondValue)
                {
                    var tmp = firstValue;
                    firstValue = secondValue;
                    secondValue = tmp;
                }
                var tarValue = Convert.ToDouble(Value.GetValue(context, name));
                return firstValue <= tarValue && tarValue <= secondValue;
            }
            else
            {
                // Every non-numeric value type reaches this branch, so its three child values must
                // convert to DateTime.
                var firstValue = Convert.ToDateTime(FirstValue.GetValue(context, name));
                var secondValue = Convert.ToDateTime(SecondValue.GetValue(context, name));

                if (firstValue > secondValue)
                {
                    var tmp = firstValue;
                    firstValue = secondValue;
                    secondValue = tmp;
                }
                var tarValue = Convert.ToDateTime(Value.GetValue(context, name));
                return firstValue <= tarValue && tarValue <= secondValue;
            }


        }
    }
}
