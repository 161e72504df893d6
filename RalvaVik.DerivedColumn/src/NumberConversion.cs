/*
 * Converts whole numbers to PascalCase English words and back, so "1234" becomes
 * "OneThousandTwoHundredThirtyFour". NumberToWords recurses by splitting off the largest scale
 * that fits. ToNumber walks the capitalised words left to right and sums them. It keeps a running
 * group below a thousand and a total that each larger scale word adds that group into.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace RalvaVik.DerivedColumn
{
    /// <summary>
    /// Spells a whole number as words joined without spaces, so that a column named by a number
    /// becomes a valid identifier ("12" becomes "Twelve"), and reads such words back.
    /// </summary>
    public static class NumberConversion
    {
        /// <summary>
        /// Indexed by the value itself for 0 to 19, and searched with IndexOf when reading words
        /// back.
        /// </summary>
        private static readonly string[] Units = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten",
            "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
        /// <summary>
        /// The two empty entries keep each index equal to its tens digit.
        /// </summary>
        private static readonly string[] Tens = { "", "", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };
        /// <summary>
        /// Ordered largest first, so First returns the largest scale not above the number.
        /// </summary>
        private static readonly (string Name, long Value)[] Scales = { ("Billion", 1000000000), ("Million", 1000000), ("Thousand", 1000), ("Hundred", 100) };

        public static string NumberToWords(int number)
        {
            // Negating after widening to long keeps int.MinValue from overflowing: 2147483648 is
            // spelt normally and then prefixed.
            if (number < 0)
                return "Minus" + NumberToWords(-(long)number);
            return NumberToWords((long)number);
        }

        private static string NumberToWords(long number)
        {
            if (number < 20)
                return Units[number];
            if (number < 100)
                return Tens[number / 10] + (number % 10 > 0 ? Units[number % 10] : "");
            var scale = Scales.First(s => number >= s.Value);
            // 1234 picks Thousand: "One" + "Thousand" + NumberToWords(234), which is
            // "TwoHundredThirtyFour".
            return NumberToWords(number / scale.Value) + scale.Name + (number % scale.Value > 0 ? NumberToWords(number % scale.Value) : "");
        }

        public static long ToNumber(string words)
        {
            var negative = words.StartsWith("Minus");
            long total = 0, current = 0;
            // "Minus" is five characters long, hence Substring(5); the pattern splits the text at
            // each capital letter.
            foreach (Match word in Regex.Matches(negative ? words.Substring(5) : words, "[A-Z][a-z]*"))
            {
                var unit = Array.IndexOf(Units, word.Value);
                var ten = Array.IndexOf(Tens, word.Value);
                if (unit >= 0)
                    current += unit;
                else if (ten >= 2)
                    current += ten * 10;
                else if (word.Value == "Hundred")
                    current *= 100;
                else
                {
                    // Tracing "OneThousandTwoHundred": Thousand moves 1 into total as 1000, then
                    // Two and Hundred leave current at 200. A word in neither table makes First
                    // throw.
                    total += current * Scales.First(s => s.Name == word.Value).Value;
                    current = 0;
                }
            }
            return negative ? -(total + current) : total + current;
        }
    }
}
