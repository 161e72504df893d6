/*
 * These tests evaluate expressions with Parser against a Context whose fields use the
 * "{Field.Name}" keys that the expressions name. They cover arithmetic precedence and grouping,
 * comparisons, between, in, text and date functions, how decimal literals read under another
 * culture, and failures on malformed or mistyped expressions.
 */
using System;
using System.Globalization;
using RalvaVik.ExpressionParser;
using RalvaVik.ExpressionParser.Enums;
using Xunit;

namespace RalvaVik.Tests
{
    public class ParserTests
    {
        /// <summary>
        /// Each call builds a fresh Context, so no values carry over between evaluations. Each
        /// value is stored together with its declared type.
        /// </summary>
        private static object Evaluate(string expression)
        {
            var context = new Context();
            context.Set("{Field.Temperature}", 30.5, Types.Double);
            context.Set("{Field.Count}", 4L, Types.Long);
            context.Set("{Field.Site}", "North", Types.String);
            return new Parser(expression, context).Evaluate();
        }

        [Fact]
        public void EvaluatesArithmeticComparisonFunctionAndFields()
        {
            Assert.Equal(14.0, Convert.ToDouble(Evaluate("2 + 3 * 4")));
            // 2 + 3 * 4 is 14 rather than 20, so * binds tighter than +. 30.5 > 4 * 7 = 28 gives
            // true.
            Assert.Equal(true, Evaluate("{Field.Temperature} > {Field.Count} * 7"));
            Assert.Equal("North", Evaluate("Trim({Field.Site})"));
        }

        [Fact]
        public void BetweenInLeftGroupingAndLen()
        {
            Assert.Equal(true, Evaluate("{Field.Count} between (1, 5)"));
            Assert.Equal(false, Evaluate("{Field.Temperature} between (1, 5)"));
            Assert.Equal(true, Evaluate("{Field.Count} in (1, 2, 4)"));
            Assert.Equal(true, Evaluate("{Field.Site} in (\"South\", \"North\")"));
            Assert.Equal(false, Evaluate("{Field.Site} in (\"South\", \"East\")"));
            // 10 - 3 - 2 = 5 and 8 / 4 / 2 = 1. The results would be 9 and 4 if these grouped from
            // the right.
            Assert.Equal(5.0, Convert.ToDouble(Evaluate("10 - 3 - 2")));
            Assert.Equal(1.0, Convert.ToDouble(Evaluate("8 / 4 / 2")));
            Assert.Equal(true, Evaluate("Len({Field.Site}) > 2"));
        }

        [Fact]
        public void DateFunctionsCountWholeSpansAndCalendarMonths()
        {
            var context = new Context();
            context.Set("{Field.End}", new DateTime(2026, 2, 1, 8, 0, 0), Types.DateTime);
            context.Set("{Field.Start}", new DateTime(2026, 1, 31, 8, 0, 0), Types.DateTime);
            context.Set("{Field.YearAgo}", DateTime.Now.AddYears(-1), Types.DateTime);
            context.Set("{Field.NextMonth}", DateTime.Now.AddMonths(1), Types.DateTime);
            context.Set("{Field.LastMonth}", DateTime.Now.AddMonths(-1), Types.DateTime);
            // The two times are exactly 24 hours apart across a month boundary and give 1. The
            // other fields are set relative to DateTime.Now, so the month checks hold on any day.
            Assert.Equal(1.0, Convert.ToDouble(new Parser("DateDiffDay({Field.End}, {Field.Start})", context).Evaluate()));
            Assert.Equal(false, new Parser("IsThisMonth({Field.YearAgo})", context).Evaluate());
            Assert.Equal(true, new Parser("IsNextMonth({Field.NextMonth}) and IsLastMonth({Field.LastMonth})", context).Evaluate());
        }

        [Fact]
        public void DecimalLiteralReadsAlikeInEveryCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses a comma as its decimal separator. The literal "1.5" must still read as
            // 1.5, and the finally block restores the culture so other tests are unaffected.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(2.5, Convert.ToDouble(Evaluate("1.5 + 1")));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MalformedExpressionThrowsWhenRead()
        {
            // A trailing operator, and Len applied to a Long field, both throw.
            Assert.ThrowsAny<Exception>(() => Evaluate("{Field.Count} +"));
            Assert.ThrowsAny<Exception>(() => Evaluate("Len({Field.Count})"));
        }
    }
}
