/*
 * Parses an expression string into a tree of expression nodes with a hand-written
 * recursive-descent scanner, then evaluates that tree against a Context. The constructor parses at
 * once, so malformed text throws during construction and Evaluate only walks the finished tree.
 * Each extraction method takes a start index and an exclusive end, and returns the index just past
 * what it consumed so the caller continues from there. Parse gathers values and operators into a
 * flat list and hands it to ExpressionNodeOperand.CreateExpressionTree to apply priorities.
 * Parentheses and argument lists re-enter Parse in a mode that stops at ',' or ')'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
 
namespace RalvaVik.ExpressionParser
{
    public class Parser
    {
        public string Expression { get; private set; }
        /// <summary>
        /// Parsing calls Context.Type to type each {name} reference, and Evaluate passes the
        /// Context to the tree. Node types are therefore fixed by the Context that was present
        /// during parsing.
        /// </summary>
        public Context Context { get; set; }
 
        private SubExpression ParsedExpression { get; set; }
        /// <summary>
        /// A single-character class that matches one of -, *, /, +, &lt;, &gt;, |, &amp;, !, = or
        /// %; ExtractOperand treats a match as the start of a symbolic operator.
        /// </summary>
        private static string operandRegex = (@"[-|*|/|+|<|>|\||&|!|=|%]");
 
        /// <summary>
        /// Holds the index just past the consumed text together with what was read: an expression
        /// node, or a boxed Operand when ExtractOperand returns it.
        /// </summary>
        private struct SubExpression
        {
            public int index;
            public object node;
 
            public SubExpression(int index, object node)
            {
                this.index = index;
                this.node = node;
            }
        }
 
        /// <summary>
        /// Result of GuessWordOperator: whether the word matched, and on success the index just
        /// after it.
        /// </summary>
        private struct Guess
        {
            public int index;
            public bool success;
 
            public Guess(int index, bool success)
            {
                this.index = index;
                this.success = success;
            }
        }
 
        /// <summary>
        /// The argument nodes of a parenthesised list, plus the index just past its closing
        /// parenthesis.
        /// </summary>
        private struct Arguments
        {
            public int index;
            public ExpressionNodeBase[] values;
 
            public Arguments(int index, ExpressionNodeBase[] values)
            {
                this.index = index;
                this.values = values;
            }
        }
 
        public Parser(string expression, Context context)
        {
            // Trimming removes leading and trailing whitespace, so the end-of-text checks see no
            // trailing spaces; inside the text, only ' ' is skipped.
            Expression = expression.Trim();
            this.Context = context;
            ParsedExpression = Parse();
        }
 
        public object Evaluate()
        {
            // The root node receives the stored Context and an empty string as the name.
            return (ParsedExpression.node as ExpressionNodeBase).GetValue(this.Context, "");
        }
 
        /// <summary>
        /// An end of -1 means the end of the text. With subExpression false the loop runs to end.
        /// With true it stops before a ',' or ')', so the caller (an argument list or a
        /// parenthesised group) can consume that character itself.
        /// </summary>
        private SubExpression Parse(int start = 0, int end = -1, bool subExpression = false)
        {
            var index = start;
            try
            {
                if (end == -1)
                {
                    end = Expression.Length;
                }
 
                var output = new List<object>();
 
                index = ParseWhiteSpace(index, end);
                var subResult = ExtractSingleExpression(index, end);
                var node = subResult.node;
                index = subResult.index;
                output.Add(node);
 
                index = ParseWhiteSpace(index, end);
 
                while ((index < end) && (!subExpression || (Expression[index] != ',' && Expression[index] != ')')))
                {
                    // ExtractOperand throws when the text at index is not an operator, so two
                    // values separated only by a space, such as 1 2, fail here.
                    var result = ExtractOperand(index, end);
                    switch ((Enums.Operand)result.node)
                    {
                        // Between and In take a parenthesised list and wrap the value just parsed
                        // in place of that value.
                        case Enums.Operand.Between :
                            var args = ExtractFunctionArguments(ParseWhiteSpace(result.index, end), end);
                            index = args.index;
                            // For a between (1, 10), output ends with a, which is replaced by a
                            // Between node, so the list still alternates values and operators.
                            var lVal = output[output.Count - 1] as ExpressionNodeBase;
                            output[output.Count - 1] = new ExpressionNodeBetween(lVal, args.values);
                            break;
 
                        case Enums.Operand.In :
                            var inArgs = ExtractFunctionArguments(ParseWhiteSpace(result.index, end), end);
                            index = inArgs.index;
                            var inlVal = output[output.Count - 1] as ExpressionNodeBase;
                            output[output.Count - 1] = new ExpressionNodeIn(inlVal, inArgs.values);
                            break;
 
                        case Enums.Operand.Like :
                            throw new InvalidOperationException("Like operation is not supported.");

                        // Any other operator is appended together with the value that follows it.
                        // This keeps values at even positions and operators at odd ones, as
                        // CreateExpressionTree requires.
                        default :
                            index = result.index;
                            index = ParseWhiteSpace(index, end);
 
                            var expressionResult = ExtractSingleExpression(index, end);
                            index = expressionResult.index;
 
                            output.Add(result.node);
                            output.Add(expressionResult.node);
                            break;
                    }
 
                    index = ParseWhiteSpace(index, end);
                }
 
                // A lone value needs no tree; otherwise the list is split by operator priority.
                if (output.Count == 1)
                    return new SubExpression(index, output[0] as ExpressionNodeBase);
                return new SubExpression(index, ExpressionNodeOperand.CreateExpressionTree(output.ToArray()));
            }
            catch
            {
 
                throw;
            }
        }
 
        #region ExtractionCode
 
        /// <summary>
        /// Skips only space characters; tabs and line breaks are not treated as whitespace and
        /// reach the extraction code as they are.
        /// </summary>
        private int ParseWhiteSpace(int index, int end)
        {
            while (index < end && Expression[index] == ' ') index++;
            return index;
        }
 
        /// <summary>
        /// Moves one character forward and throws with the given message when that would reach end.
        /// A construct that still needs characters therefore never reads past the text.
        /// </summary>
        private int IncrementCarefully(int index, int end, string errorMessage)
        {
            index++;
            if (!(index < end))
            {
                throw new Exception(errorMessage);
            }
            return index;
        }
 
        /// <summary>
        /// Reads one operand starting at index and picks its form by the first character: '{' for a
        /// field reference, a digit, '.' or '-' for a number, a letter for an identifier, '!' for
        /// negation, '(' for a group and '"' for a string.
        /// </summary>
        private SubExpression ExtractSingleExpression(int index, int end)
        {
            if (!(index < end))
            {
                throw new Exception("Expression ended unexpectedly");
            }
            if (Expression[index] == '{')
            {
                index = IncrementCarefully(index, end, "Open bracket {{ '{' }} without close bracket {{ '}' }}.");
                var start = index;
                int varOrFieldEnd;
                while (Expression[index] != '}')
                {
                    index = IncrementCarefully(index, end, "Open bracket {{ '{' }} without close bracket {{ '}' }}.");
                }
                varOrFieldEnd = index;
                index++;
                // For {Price}, start points at P and varOrFieldEnd at the closing brace, so
                // fieldName is Price.
                var fieldName = Expression.Substring(start, varOrFieldEnd - start);
                return new SubExpression()
                {
                    index = index,
                    node = new ExpressionNodeContext(fieldName, Context.Type(fieldName)),
                };
            }
            else if (IsPossibleNumeric(index) || Expression[index] == '-')
            {
                // A leading '-' is read as part of the literal wherever a value is expected. In 3
                // * -2 the constant is -2, while in 3-2 the '-' is read as an operator because it
                // appears where an operator is expected.
                int sign = 1;
                if (Expression[index] == '-')
                {
                    sign = -1;
                    index = IncrementCarefully(index, end, "Negative sign operator with no number.");
                }
                var start = index;
                var hasDecimal = false;
                while (index < end && (IsPossibleNumeric(index)))
                {
                    if (Expression[index] == '.')
                    {
                        if (hasDecimal)
                        {
                            throw new Exception("Numeric literal contains too many decimal points.");
                        }
                        hasDecimal = true;
                    }
                    index++;
                }
                var numberEnd = index;
                double numValue;
                // Example: -2.5 sets sign to -1, reads 2.5 as a double with the invariant culture
                // and yields a Double constant of -2.5. 42 has no point, so it is read with
                // long.Parse and becomes a Long constant, though the value held is a double.
                if (hasDecimal)
                {
                    numValue = double.Parse(Expression.Substring(start, numberEnd - start), System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                {
                    numValue = long.Parse(Expression.Substring(start, numberEnd - start));
                }
                numValue = numValue * sign;
                return new SubExpression()
                {
                    node = new ExpressionNodeConstant((hasDecimal ? Enums.Types.Double : Enums.Types.Long), numValue),
                    index = index,
                };
            }
            else if (char.IsLetter(Expression[index]))
            {
                int start = index;
                index++;
                while (index < end && char.IsLetterOrDigit(Expression[index])) index++;
                int wordEnd = index;
                var word = Expression.Substring(start, wordEnd - start);
                // A '(' directly after the word, with no space, makes it a function call. With a
                // space between them, the word is treated as a literal instead.
                if (index < end && Expression[index] == '(')
                {
                    // The arguments are parsed before the name is checked, so an error inside the
                    // arguments is reported before an unknown function name.
                    var parameters = ExtractFunctionArguments(index, end);
                    try
                    {
                        Enums.Function func;
                        if (Enum.TryParse(word, out func))
                            return new SubExpression()
                            {
                                index = parameters.index,
                                node = new ExpressionNodeFunction(func, parameters.values),
                            };
                        else
                            throw new Exception($"Unknown Function found: {word}.");
                    }
                    catch
                    {
                        throw;
                    }
                }
 
                switch (word)
                {
                    case "true" :
                    case "True" :
                        return new SubExpression()
                        {
                            index = index,
                            node = new ExpressionNodeConstant(Enums.Types.Boolean, true),
                        };
                    case "false" :
                    case "False" :
                        return new SubExpression()
                        {
                            index = index,
                            node = new ExpressionNodeConstant(Enums.Types.Boolean, false),
                        };
                    // Only this capitalised spelling is recognised. Not applies to the single
                    // operand that follows and not to the rest of the chain: Not a && b negates
                    // only a, and '!' works the same way.
                    case "Not" :
                        var single = ExtractSingleExpression(ParseWhiteSpace(index, end), end);
                        return new SubExpression()
                        {
                            index = single.index,
                            node = new ExpressionNodeNegation(single.node as ExpressionNodeBase),
                        };
                    default :
                        throw new Exception("Unrecognized literal.");
                }
            }
            else if (Expression[index] == '!')
            {
                index = IncrementCarefully(index, end, "Negation expression ended abruptly.");
                var single = ExtractSingleExpression(index, end);
                return new SubExpression()
                {
                    index = single.index,
                    node = new ExpressionNodeNegation(single.node as ExpressionNodeBase),
                };
            }
            else if (Expression[index] == '(')
            {
                index = IncrementCarefully(index, end, "Arguments list must end with a closed parenthesis.");
                // The group is parsed in sub-expression mode, so a ',' inside plain parentheses
                // stops the parse and triggers the error below.
                var args = Parse(index, end, true);
                index = args.index;
                if (index >= end || Expression[index] != ')')
                    throw new Exception("Unexpected symbol when expecting closed parenthesis.");
                index++;
                return new SubExpression()
                {
                    index = index,
                    node = args.node,
                };
            }
            else if (Expression[index] == '"')
            {
                index = IncrementCarefully(index, end, "No end to string literal.");
                int start = index;
                // A backslash makes the next character part of the text, so \" does not end the
                // string. The backslash itself stays in the value, because the substring is taken
                // unchanged.
                while (Expression[index] != '"')
                {
                    if (Expression[index] == '\\')
                    {
                        index = IncrementCarefully(index, end, "No end to string literal.");
                    }
                    index = IncrementCarefully(index, end, "No end to string literal.");
                }
                int stringEnd = index;
                index++;
                var str = Expression.Substring(start, stringEnd - start);
                return new SubExpression()
                {
                    index = index,
                    node = new ExpressionNodeConstant(Enums.Types.String, str),
                };
            }
            else
            {
                throw new Exception("Unidentifiable expression");
            }
        }
 
        /// <summary>
        /// Expects index to point at '('. Each argument is parsed in sub-expression mode up to ','
        /// or ')'. An empty () gives an empty array, and the returned index is just past ')'.
        /// </summary>
        private Arguments ExtractFunctionArguments(int index, int end)
        {
            if (Expression[index] != '(')
            {
                throw new Exception("FUnction must start with an open parenthesis.");
            }
            index = IncrementCarefully(index, end, "Arguments list must end with a closed parenthesis.");
            var values = new List<ExpressionNodeBase>();
            while (Expression[index] != ')')
            {
                var subResult = Parse(index, end, true);
                index = subResult.index;
                values.Add(subResult.node as ExpressionNodeBase);
                if (index >= end)
                    throw new Exception("Arguments list must end with a closed parenthesis.");
                if (Expression[index] == ',')
                {
                    index = IncrementCarefully(index, end, "Arguments list must end with a closed parenthesis.");
                }
            }
            index++;
            return new Arguments(index, values.ToArray());
        }
 
        private SubExpression ExtractOperand(int index, int end)
        {
            // Symbol characters are matched first; otherwise the first letter selects a word
            // operator to try.
            if (Regex.IsMatch(Expression[index].ToString(), operandRegex))
            {
                var c = Expression[index];
                index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                switch (c)
                {
                    case '+' :
                        return new SubExpression(index, Enums.Operand.Add);
                    case '-' :
                        return new SubExpression(index, Enums.Operand.Subtract);
                    case '*' :
                        return new SubExpression(index, Enums.Operand.Multiply);
                    case '/' :
                        return new SubExpression(index, Enums.Operand.Divide);
                    case '%' :
                        return new SubExpression(index, Enums.Operand.Mod);
                    // The two-character forms <=, >=, == and != are recognised by peeking at the
                    // next character. A lone = throws, and a ! without = leaves the switch and
                    // reaches the Unrecognized operand exception.
                    case '<' :
                        if (Expression[index] == '=')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                            return new SubExpression(index, Enums.Operand.LessThanOrEquals);
                        }
                        else
                        {
                            return new SubExpression(index, Enums.Operand.LessThan);
                        }
                    case '>' :
                        if (Expression[index] == '=')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                            return new SubExpression(index, Enums.Operand.GreaterThanOrEquals);
                        }
                        else
                        {
                            return new SubExpression(index, Enums.Operand.GreaterThan);
                        }
                    case '=' :
                        if (Expression[index] == '=')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                            return new SubExpression(index, Enums.Operand.Equality);
                        }
                        else
                        {
                            throw new Exception("Assignment operator is not supported.");
                        }
                    case '!' :
                        if (Expression[index] == '=')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                            return new SubExpression(index, Enums.Operand.Inequality);
                        }
                        break;
                    // Both | and || mean Or, and both & and && mean And; the second character is
                    // consumed only when it is present.
                    case '|' :
                        if (Expression[index] == '|')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                        }
                        return new SubExpression(index, Enums.Operand.Or);
                    case '&' :
                        if (Expression[index] == '&')
                        {
                            index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
                        }
                        return new SubExpression(index, Enums.Operand.And);
                    default :
                        throw new Exception("Unrecognized operator.");
                }
            }
            else
            {
                // Word operators are case-insensitive, so AND, And and and all match, because
                // GuessWordOperator lower-cases each character.
                switch (Expression[index])
                {
                    case 'A' :
                    case 'a' :
                        var andGuess = GuessWordOperator(index, end, "and");
                        if (andGuess.success)
                            return new SubExpression(andGuess.index, Enums.Operand.And);
                        break;
                    case 'B' :
                    case 'b' :
                        var betweenGuess = GuessWordOperator(index, end, "between");
                        if (betweenGuess.success)
                            return new SubExpression(betweenGuess.index, Enums.Operand.Between);
                        break;
                    case 'I' :
                    case 'i' :
                        var inGuess = GuessWordOperator(index, end, "in");
                        if (inGuess.success)
                            return new SubExpression(inGuess.index, Enums.Operand.In);
                        break;
                    case 'L' :
                    case 'l' :
                        var likeGuess = GuessWordOperator(index, end, "like");
                        if (likeGuess.success)
                            return new SubExpression(likeGuess.index, Enums.Operand.Like);
                        break;
                    case 'O' :
                    case 'o' :
                        Guess orGuess = GuessWordOperator(index, end, "or");
                        if (orGuess.success)
                            return new SubExpression(orGuess.index, Enums.Operand.Or);
                        break;
                }
            }
            throw new Exception("Unrecognized operand.");
        }
 
        /// <summary>
        /// Compares each character of the text, lower-cased, with the word. Every step goes through
        /// IncrementCarefully, so a word operator at the very end of the text throws instead of
        /// failing the guess. A match followed by a digit is refused, so in2 is not read as the In
        /// operator.
        /// </summary>
        private Guess GuessWordOperator(int index, int end, string word)
        {
            for (int i = 0; i < word.Length; i++)
            {
                if (char.ToLowerInvariant(Expression[index]) != word[i])
                {
                    return new Guess(index, false);
                }
                index = IncrementCarefully(index, end, "Expression ended without a second operand for an operator.");
            }
 
            if (char.IsDigit(Expression[index]))
            {
                return new Guess(index, false);
            }
 
            return new Guess(index, true);
        }

        /// <summary>
        /// A '.' counts as numeric, so .5 starts a number literal and parses as 0.5.
        /// </summary>
        private bool IsPossibleNumeric(int index) => char.IsDigit(Expression[index]) || Expression[index] == '.';
 
        #endregion
    }
}
