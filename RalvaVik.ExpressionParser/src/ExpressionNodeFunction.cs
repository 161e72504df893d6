/*
 * Builds and evaluates one function call in a parsed expression tree. The constructor stores the
 * function and its argument nodes, checks the argument count and types, and fixes the result type
 * before any evaluation. It throws an ArgumentException when an argument rule fails, so a bad call
 * is rejected when the node is built. GetValue later evaluates the argument nodes it needs,
 * passing the same context and name down unchanged, and computes the result. Two date helpers turn
 * moments into week starts and calendar-month offsets for the date functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    /// <summary>
    /// Node for a built-in function applied to child expression nodes; the result type it sets is
    /// what parent nodes and further validation see.
    /// </summary>
    class ExpressionNodeFunction : ExpressionNodeBase
    {
        /// <summary>
        /// Chooses both the validation branch in the constructor and the evaluation branch in
        /// GetValue, so each function needs a matching case in both switches.
        /// </summary>
        public Function Function { get; private set; }
        /// <summary>
        /// Child nodes in call order; GetValue reads them by position, so their order carries
        /// meaning (for Iif, conditions and results alternate).
        /// </summary>
        public ExpressionNodeBase[] Arguments { get; private set; }

        /// <summary>
        /// Validation and typing happen here, once per node; an argument count or type that breaks
        /// a rule throws before the node exists.
        /// </summary>
        public ExpressionNodeFunction(Function function, ExpressionNodeBase[] arguments)
        {
            // Both properties are assigned before the switch, so they hold values even when the
            // switch then throws.
            Arguments = arguments;
            Function = function;

            // Each case checks the count first, because the type checks after it index into
            // arguments and need that length to hold.
            switch (function) 
            {
                case Function.Iif:
                    // Iif takes condition/result pairs plus a final default, so the count must be
                    // odd and at least 3: 3 gives one pair and a default, 5 gives two pairs, and 4
                    // is rejected.
                    ValidateArguments(function, arguments.Length % 2 != 1 || arguments.Length < 3);
                    // The result type comes from the first result branch only; the other branches
                    // and the default are not compared with it.
                    Type = arguments[1].Type;
                    break;

                // Any single argument type is accepted, since the null test does not depend on the
                // type.
                case Function.IsNull:
                case Function.IsNullOrEmpty:
                    ValidateArguments(function, arguments.Length != 1);
                    Type = Types.Boolean;
                    break;

                // Any single argument type is accepted and the result is always typed String.
                case Function.ToStr:
                    ValidateArguments(function, arguments.Length != 1);
                    Type = Types.String;
                    break;

                //Date functions
                case Function.Now:
                // These take no arguments and all produce a DateTime; in GetValue they read the
                // clock each time they are evaluated.
                case Function.LocalDateTimeNow:
                case Function.LocalDateTimeThisYear:
                case Function.LocalDateTimeLastYear:
                case Function.LocalDateTimeNextYear:
                case Function.LocalDateTimeTwoYearsAway:
                case Function.LocalDateTimeThisMonth:
                case Function.LocalDateTimeNextMonth:
                case Function.LocalDateTimeTwoMonthsAway:
                case Function.LocalDateTimeLastMonth:
                case Function.LocalDateTimeThisWeek:
                case Function.LocalDateTimeLastWeek:
                case Function.LocalDateTimeNextWeek:
                case Function.LocalDateTimeTwoWeeksAway:
                case Function.LocalDateTimeToday:
                case Function.Today:
                case Function.LocalDateTimeYesterday:
                case Function.LocalDateTimeTomorrow:
                case Function.LocalDateTimeDayAfterTomorrow:
                case Function.LocalDateTimeYearBeforeToday:
                    // The condition is the count being above zero, so any argument at all is
                    // rejected.
                    ValidateArguments(function, arguments.Length > 0);
                    Type = Types.DateTime;
                    break;
                // These component getters take exactly one DateTime argument and are typed Int.
                case Function.GetDayOfWeek:
                case Function.GetDayOfYear:
                case Function.GetMilliSecond:
                case Function.GetSecond:
                case Function.GetMinute:
                case Function.GetHour:
                case Function.GetDay:
                case Function.GetMonth:
                case Function.GetYear:
                    ValidateArguments(function, arguments.Length != 1);
                    // The DateTime overload of the type check is used, so the argument must
                    // satisfy that method's equality or category rules for DateTime.
                    ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    Type = Types.Int;
                    break;
                // GetDate keeps the DateTime type because it only drops the time of day.
                case Function.GetDate:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    Type = Types.DateTime;
                    break;


                //Math functions
                case Function.Abs:
                    // The true flag selects the numeric overload, so any numeric argument type
                    // passes.
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    // The node takes on the argument's own type instead of a fixed one.
                    Type = arguments[0].Type;
                    break;
                // Square root always produces a Double, whatever numeric type comes in.
                case Function.Sqr:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    Type = Types.Double;
                    break;
                case Function.Power:
                    ValidateArguments(function, arguments.Length != 2);
                    // Both types are read before validation so they can decide the result type
                    // afterwards.
                    Types type1 = arguments[0].Type;
                    Types type2 = arguments[1].Type;
                    ValidateArgumentType(function, arguments, true, 0);
                    ValidateArgumentType(function, arguments, true, 1);
                    // The result takes the base's type unless either side is Double; for example
                    // Int base with Long exponent gives Int, and Int with Double gives Double.
                    Type = type1;
                    if (type1 == Types.Double || type2 == Types.Double) Type = Types.Double;
                    break;
                // Max and Min share one typing rule that widens to the broader operand type.
                case Function.Max:
                case Function.Min:
                    ValidateArguments(function, arguments.Length != 2);
                    Types typea = arguments[0].Type;
                    Types typeb = arguments[1].Type;
                    ValidateArgumentType(function, arguments, true, 0);
                    ValidateArgumentType(function, arguments, true, 1);
                    // Int is the starting point, Long if either side is Long, and Double last so
                    // it overrides Long: Long with Double gives Double.
                    Type = Types.Int;
                    if (typea == Types.Long || typeb == Types.Long) { Type = Types.Long; };
                    if (typea == Types.Double || typeb == Types.Double) { Type = Types.Double; };
                    break;
                // Ceiling and Floor keep the argument's type as the node type.
                case Function.Ceiling:
                case Function.Floor:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    Type = arguments[0].Type;
                    break;

                //String functions
                case Function.Trim:
                    // Trim, like the other string functions here, requires the String type on its
                    // string argument.
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, Types.String, 0);
                    Type = Types.String;
                    break;
                // Length of the string, typed Int.
                case Function.Len:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, Types.String, 0);
                    Type = Types.Int;
                    break;
                case Function.Substring:
                    // Accepts text plus start, or text plus start and length; any other count
                    // throws.
                    ValidateArguments(function, arguments.Length != 3 && arguments.Length != 2);
                    ValidateArgumentType(function, arguments, Types.String, 0);
                    ValidateArgumentType(function, arguments, true, 1);
                    // The length argument is only checked when present, because index 2 does not
                    // exist in the two-argument form.
                    if (arguments.Length == 3) ValidateArgumentType(function, arguments, true, 2);
                    Type = Types.String;
                    break;
                case Function.Upper:
                case Function.Lower:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, Types.String, 0);
                    Type = Types.String;
                    break;
                // Concat needs at least two arguments and checks every one of them for String, in
                // order, stopping at the first mismatch.
                case Function.Concat:
                    ValidateArguments(function, arguments.Length < 2);
                    for (int i = 0; i < arguments.Length; i++)
                    {
                        ValidateArgumentType(function, arguments, Types.String, i);
                    }
                    Type = Types.String;
                    break;
                case Function.Replace:
                    // Replace takes exactly three strings: source, text to find, and replacement.
                    this.ValidateArguments(function, arguments.Length != 3);
                    for (int argIndex = 0; argIndex < arguments.Length; argIndex++)
                    {
                        this.ValidateArgumentType(function, arguments, Types.String, argIndex);
                    }
                    this.Type = Types.String;
                    break;
                case Function.Reverse:
                    // Reverse takes a single string argument.
                    this.ValidateArguments(function, arguments.Length != 1);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    this.Type = Types.String;
                    break;
                case Function.Remove:
                    // Remove accepts a start or a start plus count; the false flag on the integer
                    // overload demands a whole-number type, not just any numeric one.
                    this.ValidateArguments(function, arguments.Length != 2 && arguments.Length != 3);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    this.ValidateArgumentType(function, arguments, false, 1);
                    if (arguments.Length == 3)
                    {
                        this.ValidateArgumentType(function, arguments, false, 2);
                    }
                    this.Type = Types.String;
                    break;
                case Function.PadLeft:
                case Function.PadRight:
                    // Padding takes a total width and an optional pad argument; width must be a
                    // whole number and the pad argument a String.
                    this.ValidateArguments(function, arguments.Length != 2 && arguments.Length != 3);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    this.ValidateArgumentType(function, arguments, false, 1);
                    if (arguments.Length == 3)
                    {
                        // The pad argument is typed String here, while GetValue turns it into a
                        // single char.
                        this.ValidateArgumentType(function, arguments, Types.String, 2);
                    }
                    this.Type = Types.String;
                    break;
                case Function.CharIndex:
                    // CharIndex takes the text, the value to search for, and an optional
                    // whole-number start position.
                    this.ValidateArguments(function, arguments.Length != 2 && arguments.Length != 3);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    // The search argument is typed String, while GetValue turns it into a single
                    // char.
                    this.ValidateArgumentType(function, arguments, Types.String, 1);
                    if (arguments.Length == 3)
                    {
                        this.ValidateArgumentType(function, arguments, false, 2);
                    }
                    this.Type = Types.Int;
                    break;
                case Function.Insert:
                    // Insert takes the text, a whole-number position, and the string to insert.
                    this.ValidateArguments(function, arguments.Length != 3);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    this.ValidateArgumentType(function, arguments, false, 1);
                    this.ValidateArgumentType(function, arguments, Types.String, 2);
                    this.Type = Types.String;
                    break;
                case Function.StartsWith:
                case Function.EndsWith:
                case Function.Contains:
                    // These three tests take two strings and produce a Boolean.
                    this.ValidateArguments(function, arguments.Length != 2);
                    this.ValidateArgumentType(function, arguments, Types.String, 0);
                    this.ValidateArgumentType(function, arguments, Types.String, 1);
                    this.Type = Types.Boolean;
                    break;

                // Trigo
                case Function.Cos:
                // All single-argument numeric functions in this group produce Double regardless of
                // input type.
                case Function.Sin:
                case Function.Atn:
                case Function.Tan:
                case Function.Acos:
                case Function.Asin:
                case Function.Cosh:
                case Function.Sinh:
                case Function.Tanh:
                case Function.Exp:
                case Function.Log10:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    Type = Types.Double;
                    break;

                // Two numeric arguments, the first passed to Math.Atan2 as y and the second as x.
                case Function.Atn2:
                    ValidateArguments(function, arguments.Length != 2);
                    ValidateArgumentType(function, arguments, true, 0);
                    ValidateArgumentType(function, arguments, true, 1);
                    Type = Types.Double;
                    break;

                case Function.Log:
                    // One argument gives the natural log; a second argument is a base, checked
                    // only when present.
                    ValidateArguments(function, arguments.Length != 1 && arguments.Length != 2);
                    ValidateArgumentType(function, arguments, true, 0);
                    if (arguments.Length == 2) ValidateArgumentType(function, arguments, true, 1);
                    Type = Types.Double;
                    break;

                // Math
                case Function.Sign:
                    // Sign is typed Int, matching the -1, 0 or 1 that Math.Sign returns.
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    Type = Types.Int;
                    break;
                // Round keeps the argument's type as the node type.
                case Function.Round:
                    ValidateArguments(function, arguments.Length != 1);
                    ValidateArgumentType(function, arguments, true, 0);
                    Type = arguments[0].Type;
                    break;
                //Conversion functions
                case Function.ToLong:
                case Function.ToInt:
                case Function.ToFloat:
                case Function.ToDouble:
                case Function.ToDecimal:
                    // These conversions accept any single argument except DateTime and Boolean, so
                    // String and all numeric types pass this check.
                    ValidateArguments(function, arguments.Length != 1);
                    if (arguments[0].Type == Types.DateTime || arguments[0].Type == Types.Boolean)
                    {
                        throw new ArgumentException(string.Format("Incorrect argument type for function: {0}, argument: 0, expected type: numeric or String, received type: {1}", function, arguments[0].Type));
                    }
                    // Double is the default type, and only ToLong and ToInt narrow it; ToFloat and
                    // ToDecimal stay Double.
                    Type = Types.Double;
                    if (function == Function.ToLong) Type = Types.Long;
                    if (function == Function.ToInt) Type = Types.Int;
                    break;
                //Time functions
                case Function.IsSameDay:
                    // IsSameDay takes two DateTime arguments and compares their calendar days.
                    this.ValidateArguments(function, arguments.Length != 2);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 1);
                    this.Type = Types.Boolean;
                    break;
                case Function.IsThisWeek:
                case Function.IsThisMonth:
                case Function.IsLastMonth:
                case Function.IsNextMonth:
                case Function.IsThisYear:
                case Function.IsLastYear:
                case Function.IsNextYear:
                // These single-DateTime tests all produce Boolean and, apart from the month-name
                // tests, compare against the current clock.
                case Function.IsYearToDate:
                case Function.IsJanuary:
                case Function.IsFebruary:
                case Function.IsMarch:
                case Function.IsApril:
                case Function.IsMay:
                case Function.IsJune:
                case Function.IsJuly:
                case Function.IsAugust:
                case Function.IsSeptember:
                case Function.IsOctober:
                case Function.IsNovember:
                case Function.IsDecember:
                    this.ValidateArguments(function, arguments.Length != 1);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    this.Type = Types.Boolean;
                    break;
                case Function.DateDiffMilliSecond:
                case Function.DateDiffSecond:
                case Function.DateDiffMinute:
                case Function.DateDiffHour:
                case Function.DateDiffDay:
                case Function.DateDiffMonth:
                case Function.DateDiffYear:
                    // The difference functions take two DateTimes; argument order does not matter
                    // because GetValue takes the absolute value.
                    this.ValidateArguments(function, arguments.Length != 2);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 1);
                    this.Type = Types.Long;
                    break;
                case Function.AddMilliSeconds:
                case Function.AddSeconds:
                case Function.AddMinutes:
                case Function.AddHours:
                case Function.AddDays:
                case Function.AddMonths:
                case Function.AddYears:
                    // The add functions take a DateTime and a whole-number amount, which may be
                    // negative to move backward.
                    this.ValidateArguments(function, arguments.Length != 2);
                    this.ValidateArgumentType(function, arguments, Types.DateTime, 0);
                    // The false flag requires a whole-number type, so a fractional amount is
                    // rejected here rather than rounded.
                    this.ValidateArgumentType(function, arguments, false, 1);
                    this.Type = Types.DateTime;
                    break;
                // A Function value with no case above is rejected at build time with
                // InvalidExpressionException.
                default:
                    throw new System.Data.InvalidExpressionException(string.Format("Unrecognized function {0}", function));
            }
        }

        /// <summary>
        /// The caller passes the failure condition itself, so true means the count is wrong and
        /// triggers the throw.
        /// </summary>
        void ValidateArguments(Function function, bool throwException)
        {
            if (throwException) throw new ArgumentException(string.Format("Incorrect number of arguments for function: {0}", function));
        }
        /// <summary>
        /// Checks one argument against an expected type with two relaxed matches before the exact
        /// one; the message carries the function, index, and both types.
        /// </summary>
        void ValidateArgumentType(Function function, ExpressionNodeBase[] arguments, Enums.Types expectedType, int index)
        {
            bool isTypeValid;
            // If both the argument and expected types are numeric, they count as matching even
            // when they differ.
            if (arguments[index].Type.IsNumeric() && expectedType.IsNumeric())
            {
                isTypeValid = true;
            }
            else if (arguments[index].Type.IsWhole() && expectedType.IsWhole())
            {
                isTypeValid = true;
            }
            else
            {
                // Otherwise the argument's type must equal the expected type exactly.
                isTypeValid = arguments[index].Type == expectedType;
            }
            if (!isTypeValid)
            {
                throw new ArgumentException(string.Format("Incorrect argument type for function: {0}, argument: {1}, expected type: {2}, received type: {3}", function, index, expectedType, arguments[index].Type));
            }
        }
        /// <summary>
        /// The flag means numeric when true and whole-number when false; the rules that follow
        /// yield that split.
        /// </summary>
        void ValidateArgumentType(Function function, ExpressionNodeBase[] arguments, bool numeric, int index)
        {
            // With numeric true and a numeric argument, this condition is false and the check
            // passes at once.
            if (!arguments[index].Type.IsNumeric() || !numeric)
            {
                // Reached when numeric is false or the argument is not numeric; it throws when
                // numeric is true, or when a whole number was required and the argument is not
                // one.
                if (!arguments[index].Type.IsWhole() || numeric)
                {
                    throw new ArgumentException(string.Format("Incorrect argument type for function: {0}, argument: {1}, expected type: {2}, received type: {3}", function, index, numeric ? "numeric" : "integer", arguments[index].Type));
                }
            }
        }
        /// <summary>
        /// Evaluates the children on demand and computes the result; the date and clock cases read
        /// the local clock on every call, so results can change between calls.
        /// </summary>
        public override object GetValue(Context context, string name)
        {
            // Each case mirrors a constructor case, and it relies on the argument count that the
            // constructor already checked.
            switch (Function) {
                case Function.Iif:
                    // Walks the condition/result pairs: with 5 arguments it tests index 0, then
                    // index 2, and falls to index 4 if neither is true.
                    for (int i = 0; i < Arguments.Length - 1; i += 2)
                    {
                        object condition = Arguments[i].GetValue(context, name);
                        // Only a boxed bool true selects a branch; a non-bool condition value is
                        // treated like false.
                        if (condition is bool && (bool)condition)
                        {
                            return Arguments[i + 1].GetValue(context, name);
                        }
                    }
                    // The last argument is the default, evaluated only when no condition matched.
                    return Arguments[Arguments.Length - 1].GetValue(context, name);
                case Function.IsNull:
                    // Compares the evaluated value with null by reference, so only an actual null
                    // gives true.
                    return Arguments[0].GetValue(context, name) == null;
                case Function.IsNullOrEmpty:
                    // A null value makes ToString throw, and the empty catch then falls through to
                    // return true; other values test their string form.
                    try { return string.IsNullOrEmpty(Arguments[0].GetValue(context, name).ToString());  } catch { }
                    return true;
                case Function.ToStr:
                    // Calls ToString on the value, so a null argument raises
                    // NullReferenceException here.
                    return Arguments[0].GetValue(context, name).ToString();
                case Function.Now:
                case Function.LocalDateTimeNow:
                    return DateTime.Now;
                case Function.LocalDateTimeThisYear:
                    // First moment of the current year, at midnight on the first of January.
                    return new DateTime(DateTime.Now.Year, 1, 1);
                case Function.LocalDateTimeLastYear:
                    return new DateTime(DateTime.Now.Year - 1, 1, 1);
                case Function.LocalDateTimeNextYear:
                    return new DateTime(DateTime.Now.Year + 1, 1, 1);
                case Function.LocalDateTimeTwoYearsAway:
                    return new DateTime(DateTime.Now.Year + 2, 1, 1);
                case Function.LocalDateTimeThisMonth:
                    // First day of the current month at midnight, built from two separate reads of
                    // the clock.
                    return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                case Function.LocalDateTimeNextMonth:
                    // The next, previous and two-ahead month values shift the current moment and
                    // keep its time of day, not snapping to the first of the month.
                    return DateTime.Now.AddMonths(1);
                case Function.LocalDateTimeTwoMonthsAway:
                    return DateTime.Now.AddMonths(2);
                case Function.LocalDateTimeLastMonth:
                    return DateTime.Now.AddMonths(-1);
                case Function.LocalDateTimeThisWeek:
                    // Midnight on the Sunday that starts the current week, via StartOfWeek.
                    return this.StartOfWeek(DateTime.Now, DayOfWeek.Sunday);
                case Function.LocalDateTimeLastWeek:
                    // The other week values step whole weeks from that Sunday: -7, +7 and +14
                    // days.
                    return this.StartOfWeek(DateTime.Now, DayOfWeek.Sunday).AddDays(-7);
                case Function.LocalDateTimeNextWeek:
                    return this.StartOfWeek(DateTime.Now, DayOfWeek.Sunday).AddDays(7);
                case Function.LocalDateTimeTwoWeeksAway:
                    return this.StartOfWeek(DateTime.Now, DayOfWeek.Sunday).AddDays(14);
                case Function.LocalDateTimeToday:
                case Function.Today:
                    // Today is the current date with its time cut to midnight; the following cases
                    // add or remove whole days or a year from it.
                    return (DateTime.Now).Date;
                case Function.LocalDateTimeYesterday:
                    return ((DateTime.Now).Date).AddDays(-1);
                case Function.LocalDateTimeTomorrow:
                    return ((DateTime.Now).Date).AddDays(1);
                case Function.LocalDateTimeDayAfterTomorrow:
                    return ((DateTime.Now).Date).AddDays(2);
                case Function.LocalDateTimeYearBeforeToday:
                    return ((DateTime.Now).Date).AddYears(-1);
                case Function.GetDayOfWeek:
                    // Each getter converts the value with Convert.ToDateTime, so a string value is
                    // parsed and a null gives DateTime.MinValue rather than throwing.
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).DayOfWeek;
                case Function.GetDayOfYear:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).DayOfYear;
                case Function.GetMilliSecond:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Millisecond;
                case Function.GetSecond:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Second;
                case Function.GetMinute:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Minute;
                case Function.GetHour:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Hour;
                case Function.GetDay:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Day;
                case Function.GetMonth:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month;
                case Function.GetYear:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Year;
                case Function.GetDate:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Date;
                case Function.Abs:
                    // The math cases convert each operand to double, so they return a double
                    // whatever type the constructor gave the node.
                    return Math.Abs(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Sqr:
                    return Math.Sqrt(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Power:
                    // Math.Pow with base then exponent, for example 2 and 10 give 1024.
                    return Math.Pow(Convert.ToDouble(Arguments[0].GetValue(context, name)), Convert.ToDouble(Arguments[1].GetValue(context, name)));
                case Function.Max:
                    // Max and Min compare the two values as doubles.
                    return Math.Max(Convert.ToDouble(Arguments[0].GetValue(context, name)), Convert.ToDouble(Arguments[1].GetValue(context, name)));
                case Function.Min:
                    return Math.Min(Convert.ToDouble(Arguments[0].GetValue(context, name)), Convert.ToDouble(Arguments[1].GetValue(context, name)));
                case Function.Ceiling:
                    return Math.Ceiling(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Floor:
                    return Math.Floor(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Trim:
                    return Arguments[0].GetValue(context, name).ToString().Trim();
                case Function.Len:
                    return Arguments[0].GetValue(context, name).ToString().Length;
                case Function.Substring:
                    if (Arguments.Length == 3)
                    {
                        // The start index and length come from the second and third values;
                        // String.Substring throws when they run past the end of the string.
                        return Arguments[0].GetValue(context, name).ToString().Substring(Convert.ToInt32(Arguments[1].GetValue(context, name)), Convert.ToInt32(Arguments[2].GetValue(context, name)));
                    }
                    // In the two-argument form the substring runs from the start index to the end.
                    return Arguments[0].GetValue(context, name).ToString().Substring(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.Upper:
                    return Arguments[0].GetValue(context, name).ToString().ToUpper();
                case Function.Lower:
                    return Arguments[0].GetValue(context, name).ToString().ToLower();
                case Function.Concat:
                    // Builds the result by appending each argument's string form in order,
                    // starting from the first.
                    string retVal = Arguments[0].GetValue(context, name).ToString();
                    for (int i = 1; i < Arguments.Length; i++)
                    {
                        retVal += Arguments[i].GetValue(context, name).ToString();
                    }
                    return retVal;
                case Function.Replace:
                    return Arguments[0].GetValue(context, name).ToString().Replace(Arguments[1].GetValue(context, name).ToString(), Arguments[2].GetValue(context, name).ToString());
                case Function.Reverse:
                    // Reverses UTF-16 char by char, so a surrogate pair comes out with its two
                    // halves swapped.
                    return new string(Arguments[0].GetValue(context, name).ToString().ToCharArray().Reverse().ToArray());
                case Function.Remove:
                    if (Arguments.Length == 2)
                    {
                        // With two arguments, everything from the start index on is removed; with
                        // three, only count chars from the start.
                        return Arguments[0].GetValue(context, name).ToString().Remove(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                    }
                    return Arguments[0].GetValue(context, name).ToString().Remove(Convert.ToInt32(Arguments[1].GetValue(context, name)), Convert.ToInt32(Arguments[2].GetValue(context, name)));
                case Function.PadLeft:
                    if (Arguments.Length == 2)
                    {
                        // Without a pad argument, a space is used; the string is padded on the
                        // left until it reaches the given total width.
                        return Arguments[0].GetValue(context, name).ToString().PadLeft(Convert.ToInt32(Arguments[1].GetValue(context, name)), ' ');
                    }
                    // The pad value goes through Convert.ToChar, so a string pad works only if it
                    // is exactly one char long.
                    return Arguments[0].GetValue(context, name).ToString().PadLeft(Convert.ToInt32(Arguments[1].GetValue(context, name)), Convert.ToChar(Arguments[2].GetValue(context, name)));
                case Function.PadRight:
                    if (Arguments.Length == 2)
                    {
                        return Arguments[0].GetValue(context, name).ToString().PadRight(Convert.ToInt32(Arguments[1].GetValue(context, name)), ' ');
                    }
                    return Arguments[0].GetValue(context, name).ToString().PadRight(Convert.ToInt32(Arguments[1].GetValue(context, name)), Convert.ToChar(Arguments[2].GetValue(context, name)));
                case Function.CharIndex:
                    if (Arguments.Length == 2)
                    {
                        // IndexOf returns the zero-based position or -1 when not found; the search
                        // value also goes through Convert.ToChar.
                        return Arguments[0].GetValue(context, name).ToString().IndexOf(Convert.ToChar(Arguments[1].GetValue(context, name)));
                    }
                    // The third value is the index where the search begins.
                    return Arguments[0].GetValue(context, name).ToString().IndexOf(Convert.ToChar(Arguments[1].GetValue(context, name)), Convert.ToInt32(Arguments[2].GetValue(context, name)));
                case Function.Insert:
                    // Inserts the third value's text at the zero-based position given by the
                    // second.
                    return Arguments[0].GetValue(context, name).ToString().Insert(Convert.ToInt32(Arguments[1].GetValue(context, name)), Arguments[2].GetValue(context, name).ToString());
                case Function.StartsWith:
                    // StartsWith, EndsWith and Contains compare string forms with the default
                    // String method overloads.
                    return Arguments[0].GetValue(context, name).ToString().StartsWith(Arguments[1].GetValue(context, name).ToString());
                case Function.EndsWith:
                    return Arguments[0].GetValue(context, name).ToString().EndsWith(Arguments[1].GetValue(context, name).ToString());
                case Function.Contains:
                    return Arguments[0].GetValue(context, name).ToString().Contains(Arguments[1].GetValue(context, name).ToString());
                case Function.Cos:
                    // Trigonometric inputs are taken as radians, as the Math methods expect.
                    return Math.Cos(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Sin:
                    return Math.Sin(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Atn:
                    return Math.Atan(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Tan:
                    return Math.Tan(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Acos:
                    return Math.Acos(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Asin:
                    return Math.Asin(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Cosh:
                    return Math.Cosh(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Sinh:
                    return Math.Sinh(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Tanh:
                    return Math.Tanh(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Atn2:
                    // Math.Atan2 returns the angle in radians, between -π and π.
                    return Math.Atan2(Convert.ToDouble(Arguments[0].GetValue(context, name)), Convert.ToDouble(Arguments[1].GetValue(context, name)));
                case Function.Exp:
                    return Math.Exp(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Log:
                    // A second argument switches to a change of base, ln(x) / ln(base): with 8 and
                    // 2, 2.079 / 0.693 gives 3.
                    double dNum = Math.Log(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                    if (Arguments.Length == 1)
                        return dNum;
                    else
                        return dNum / Math.Log(Convert.ToDouble(Arguments[1].GetValue(context, name)));
                case Function.Log10:
                    return Math.Log10(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Sign:
                    // Math.Sign returns -1, 0 or 1 for the double value.
                    return Math.Sign(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.Round:
                    // Math.Round with no mode uses banker's rounding, so 2.5 gives 2 and 3.5 gives
                    // 4.
                    return Math.Round(Convert.ToDouble(Arguments[0].GetValue(context, name)));
                case Function.ToLong:
                    // These conversions parse a string value and throw FormatException when the
                    // text is not a number, or OverflowException when it is out of range.
                    return Convert.ToInt64(Arguments[0].GetValue(context, name));
                case Function.ToInt:
                    return Convert.ToInt32(Arguments[0].GetValue(context, name));
                case Function.ToFloat:
                    return Convert.ToSingle(Arguments[0].GetValue(context, name));
                case Function.ToDouble:
                    return Convert.ToDouble(Arguments[0].GetValue(context, name));
                case Function.ToDecimal:
                    return Convert.ToDouble(Arguments[0].GetValue(context, name));
                case Function.IsSameDay:
                    // Both values are cut to midnight before comparing, so any two times on the
                    // same calendar day give true.
                    DateTime day1 = Convert.ToDateTime(Arguments[0].GetValue(context, name)).Date;
                    DateTime day2 = Convert.ToDateTime(Arguments[1].GetValue(context, name)).Date;
                    return (day1 == day2);
                case Function.IsThisWeek:
                    // Compares the Sunday that starts the argument's week with the Sunday of the
                    // current week.
                    return StartOfWeek(Convert.ToDateTime(Arguments[0].GetValue(context, name)), DayOfWeek.Sunday) == StartOfWeek(DateTime.Now, DayOfWeek.Sunday);
                case Function.IsThisMonth:
                    // MonthsBetween is the argument's month minus the current month: 0 is this
                    // month, -1 the month before, and 1 the month after.
                    return MonthsBetween(Convert.ToDateTime(Arguments[0].GetValue(context, name)), DateTime.Now) == 0;
                case Function.IsLastMonth:
                    // An argument in month 12 of year Y-1 with the clock in month 1 of year Y
                    // gives -12 + 12 - 1 = -1, so it counts as last month across the year
                    // boundary.
                    return MonthsBetween(Convert.ToDateTime(Arguments[0].GetValue(context, name)), DateTime.Now) == -1;
                case Function.IsNextMonth:
                    return MonthsBetween(Convert.ToDateTime(Arguments[0].GetValue(context, name)), DateTime.Now) == 1;
                case Function.IsThisYear:
                    // Year tests compare only the Year fields, ignoring month and day.
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Year == DateTime.Now.Year;
                case Function.IsLastYear:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Year == DateTime.Now.Year - 1;
                case Function.IsNextYear:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Year == DateTime.Now.Year +  1;
                case Function.IsYearToDate:
                    DateTime argDate = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    // Year to date is true for any moment in the current year up to and including
                    // now; later moments in the same year give false.
                    return (argDate.Year == DateTime.Now.Year) && (argDate <= DateTime.Now);
                case Function.IsJanuary:
                    // Month-name tests check the Month field alone, in any year.
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 1;
                case Function.IsFebruary:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 2;
                case Function.IsMarch:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 3;
                case Function.IsApril:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 4;
                case Function.IsMay:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 5;
                case Function.IsJune:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 6;
                case Function.IsJuly:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 7;
                case Function.IsAugust:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 8;
                case Function.IsSeptember:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 9;
                case Function.IsOctober:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 10;
                case Function.IsNovember:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 11;
                case Function.IsDecember:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).Month == 12;
                case Function.DateDiffMilliSecond:
                    // The first and second values are subtracted and the absolute value taken, so
                    // swapping the arguments gives the same result.
                    DateTime ms1 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime ms2 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    // The whole units of the span between the two moments, as an absolute value.
                    // For example, 10:59 and 11:01 give a minute difference of 2.
                    return (long)Math.Abs((ms1 - ms2).TotalMilliseconds);
                case Function.DateDiffSecond:
                    DateTime second1 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime second2 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    // The cast to long truncates the fraction toward zero after Abs, so 1.9
                    // seconds gives 1.
                    return (long)Math.Abs((second1 - second2).TotalSeconds);
                case Function.DateDiffMinute:
                    DateTime minute1 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime minute2 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    return (long)Math.Abs((minute1 - minute2).TotalMinutes);
                case Function.DateDiffHour:
                    DateTime hour1 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime hour2 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    return (long)Math.Abs((hour1 - hour2).TotalHours);
                case Function.DateDiffDay:
                    DateTime day3 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime day4 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    // Days count elapsed 24-hour spans, not calendar boundaries: 23 hours across
                    // midnight gives 0.
                    return (long)Math.Abs((day3 - day4).TotalDays);
                case Function.DateDiffMonth:
                    DateTime month1 = Convert.ToDateTime(Arguments[0].GetValue(context, name));
                    DateTime month2 = Convert.ToDateTime(Arguments[1].GetValue(context, name));
                    // Months count calendar-month boundaries through MonthsBetween, so moments one
                    // day apart in adjacent months give 1.
                    return Math.Abs(MonthsBetween(month1, month2));
                case Function.DateDiffYear:
                    // Years subtract only the Year fields, so two moments a day apart on either
                    // side of a new year give 1.
                    int year1 = Convert.ToDateTime(Arguments[0].GetValue(context, name)).Year;
                    int year2 = Convert.ToDateTime(Arguments[1].GetValue(context, name)).Year;
                    return Math.Abs(year1 - year2);
                case Function.AddMilliSeconds:
                    // The amount goes through Convert.ToInt32, so the Add cases shift by whole
                    // units only; a negative amount moves backward.
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddMilliseconds(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddSeconds:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddSeconds(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddMinutes:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddMinutes(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddHours:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddHours(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddDays:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddDays(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddMonths:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddMonths(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                case Function.AddYears:
                    return Convert.ToDateTime(Arguments[0].GetValue(context, name)).AddYears(Convert.ToInt32(Arguments[1].GetValue(context, name)));
                default:
                    // A Function value with no evaluation case reaches this at run time with a
                    // generic Exception.
                    throw new Exception(string.Format("Unrecognized function {0} when retrieving value.", Function));
            }
        }

        /// <summary>
        /// Calendar months from the month of then to the month of date, year included.
        /// </summary>
        private static int MonthsBetween(DateTime date, DateTime then) => (date.Year - then.Year) * 12 + date.Month - then.Month;

        /// <summary>
        /// Steps back to the most recent startOfWeek day on or before dt and returns that day at
        /// midnight.
        /// </summary>
        public DateTime StartOfWeek(DateTime dt, DayOfWeek startOfWeek)
        {
            // DayOfWeek runs Sunday = 0 to Saturday = 6, so with Sunday as the start a Wednesday
            // gives 3 and steps back three days.
            int diff = dt.DayOfWeek - startOfWeek;
            // A negative diff means dt falls earlier in the enum than the start day: a Sunday with
            // a Monday start gives 0 - 1 = -1, which becomes 6.
            if (diff < 0)
            {
                diff += 7;
            }

            // Date drops the time, so every moment in the same week maps to the same value, which
            // lets IsThisWeek compare weeks with ==.
            return dt.AddDays(-1 * diff).Date;
        }

    }
}
