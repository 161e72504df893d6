/*
 * Evaluates a user-written DynamicExpresso expression against every row of a JSON table and
 * appends the result to each row as a new column. AddRowWithExpression binds each row's properties
 * to expression parameters by matching attribute names, invokes the parsed lambda, converts the
 * outcome to the requested column type and adds it under a "NEW_"-prefixed key. Plain expressions
 * are parsed once and cached in a static dictionary, while runtime-compiled expressions are
 * rewritten and reparsed for each row. Keep then builds a reduced copy of each row holding the
 * derived columns, renamed through replaceFlags, and the input columns that match an attribute.
 * GetParameters and GetActualType supply the declared parameter types used for both parsing and
 * error checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DynamicExpresso;
using Newtonsoft.Json;
using XMIoT.Framework;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.DerivedColumn
{
    public static class DynamicExtensions
    {
        /// <summary>
        /// Shared by every call in the process; entries are added and never removed, so each
        /// distinct key is parsed only once.
        /// </summary>
        static Dictionary<string, Lambda> lambdas = new Dictionary<string, Lambda>();
        /// <summary>
        /// Matches the shortest text between a pair of square brackets, without the brackets, so
        /// "[a] + [b]" yields "a" and "b".
        /// </summary>
        static Regex variableExpression = new Regex("(?<=\\[).+?(?=\\])");
        /// <summary>
        /// Only parses the expression against the declared parameters and never evaluates it or
        /// adds it to the cache; the parser's exception message is returned, and success yields no
        /// message.
        /// </summary>
        public static string ParseExpressionForErrors(this string expression, Dictionary<Attribute, string> inputAttributes)
        {
            var interpreter = new Interpreter();
            try
            {
                // Parameters are declared with non-nullable types and no values, which is enough
                // for type checking.
                interpreter.Parse(expression, GetParameters(inputAttributes));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }

            return "";
        }

        /// <summary>
        /// Mutates the rows of queryTable in place. The compiledAtRuntime flag chooses between one
        /// cached parse for all rows and a fresh parse per row of text rewritten by
        /// derivedColumn.ParseVariableExpression.
        /// </summary>
        public static void AddRowWithExpression(this Newtonsoft.Json.Linq.JArray queryTable, string expression, Dictionary<Attribute, string> inputAttributes, string columnName, XMIoT.Framework.Settings.Enums.Types columnType, DerivedColumn derivedColumn, bool compiledAtRuntime)
        {
            if (compiledAtRuntime == false)
            {
                Newtonsoft.Json.Linq.JArray updatedqueryTable = new Newtonsoft.Json.Linq.JArray();
                Interpreter interpreter = new Interpreter();
                // The key includes each alias and type, so identical text with differently typed
                // inputs gets its own lambda; for example "a+b" with A(Int) as "a" and B(Double)
                // as "b" gives "a+b|a:Int,b:Double".
                var lambdaKey = expression + "|" + string.Join(",", inputAttributes.Select(a => a.Value + ":" + a.Key.Type));
                // The interpreter above is only used on a cache miss.
                if (!lambdas.ContainsKey(lambdaKey))
                    try
                    {
                        lambdas.Add(lambdaKey, interpreter.Parse(expression, GetParameters(inputAttributes)));
                    }
                    catch (Exception exp)
                    {
                        // The parse failure is rethrown as a new exception carrying only its
                        // message, and nothing is cached, so a later call parses again.
                        throw new Exception("Error while compiling standard expression: " + exp.Message);
                    }

                // Each element is cast to JObject, so a non-object element in the array throws.
                foreach (Newtonsoft.Json.Linq.JObject row in queryTable)
                {
                    List<Parameter> par = new List<Parameter>();
                    // Row properties with no matching attribute are skipped, and an attribute
                    // absent from the row gets no Parameter.
                    foreach (var prop in row)
                    {
                        try
                        {
                            // When no attribute matches, FirstOrDefault returns a default pair
                            // whose Key is null, which the next check detects.
                            var validAttribute = inputAttributes.FirstOrDefault(a => a.Key.Name == prop.Key);
                            if (validAttribute.Key != null)
                            {
                                // Values are converted to the nullable form so JSON nulls bind;
                                // for example property "Temp" holding 21, with attribute Name
                                // "Temp", Type Double and alias "t", becomes Parameter("t",
                                // double?, 21.0).
                                par.Add(new Parameter(validAttribute.Value, validAttribute.Key.Type.GetActualType(true), prop.Value.ToObject(validAttribute.Key.Type.GetActualType(true))));
                            }
                        }
                        catch (Exception exp)
                        {
                            throw new Exception("Error while mapping row: " + exp.Message);
                        }
                    }

                    // The "NEW_" prefix is what Keep and replaceFlags use to recognise derived
                    // columns.
                    string colName = "NEW_" + columnName;
                    try
                    {
                        // Each type case converts through outcome.ToString() and a string
                        // extension, and a columnType outside the six cases adds nothing to the
                        // row.
                        var outcome = lambdas[lambdaKey].Invoke(par);
                        {
                            if (outcome != null)
                            {
                                switch (columnType)
                                {
                                    case XMIoT.Framework.Settings.Enums.Types.Long:
                                        // JObject.Add throws if the row already has this property,
                                        // so the table must not already hold the derived column.
                                        row.Add(colName, outcome.ToString().ToInt64());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Boolean:
                                        row.Add(colName, outcome.ToString().ToBoolean());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.DateTime:
                                        row.Add(colName, outcome.ToString().ToDateTime());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Double:
                                        row.Add(colName, outcome.ToString().ToDouble());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Int:
                                        row.Add(colName, outcome.ToString().ToInt32());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.String:
                                        row.Add(colName, outcome.ToString());
                                        break;

                                }
                            }
                            else
                            {
                                // A null outcome still creates the column, with a null value.
                                row.Add(colName, null);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        // Removing "NEW_" shows the user's column name, though every occurrence is
                        // removed, including any inside columnName.
                        throw new Exception("Failed to evaluate the expression '" + colName.Replace("NEW_", "") + "' due to the following error: " + exp.Message);
                    }
                }
            }
            else
            {

                // Nothing is cached here, because the rewritten text depends on the row and can
                // differ from one row to the next.
                foreach (Newtonsoft.Json.Linq.JObject row in queryTable)
                {
                    Lambda lamb = null;
                    Interpreter interpreter = new Interpreter();
                    string compiledExpression = derivedColumn.ParseVariableExpression(expression, row);
                    // Line breaks are stripped and the text trimmed before parsing.
                    compiledExpression = compiledExpression.Replace("\r", "").Replace("\n", "").Trim();
                    // Parse errors in this branch propagate unwrapped.
                    lamb = interpreter.Parse(compiledExpression, GetParameters(inputAttributes));

                    List<Parameter> par = new List<Parameter>();
                    foreach (var prop in row)
                    {
                        try
                        {
                            var validAttribute = inputAttributes.FirstOrDefault(a => a.Key.Name == prop.Key);
                            if (validAttribute.Key != null)
                            {
                                par.Add(new Parameter(validAttribute.Value, validAttribute.Key.Type.GetActualType(true), prop.Value.ToObject(validAttribute.Key.Type.GetActualType(true))));
                            }
                        }
                        catch (Exception exp)
                        {
                            throw new Exception("Error while mapping row: " + exp.Message);
                        }
                    }

                    string colName = "NEW_" + columnName;
                    try
                    {
                        var outcome = lamb.Invoke(par);
                        {
                            if (outcome != null)
                            {
                                switch (columnType)
                                {
                                    case XMIoT.Framework.Settings.Enums.Types.Long:
                                        row.Add(colName, outcome.ToString().ToInt64());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Boolean:
                                        row.Add(colName, outcome.ToString().ToBoolean());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.DateTime:
                                        row.Add(colName, outcome.ToString().ToDateTime());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Double:
                                        row.Add(colName, outcome.ToString().ToDouble());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.Int:
                                        row.Add(colName, outcome.ToString().ToInt32());
                                        break;
                                    case XMIoT.Framework.Settings.Enums.Types.String:
                                        row.Add(colName, outcome.ToString());
                                        break;
                                }
                            }
                            else
                            {
                                row.Add(colName, null);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        throw new Exception("Failed to evaluate the expression '" + colName.Replace("NEW_", "") + "' due to the following error: " + exp.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Reverses the flag tokens used to encode column names. "NEW_" is removed first, then the
        /// starts-with-number flag, then the colon, period, space and hyphen flags are turned back
        /// into their characters.
        /// </summary>
        public static string replaceFlags(this string columnName)
        {
            // Regex.Replace removes every "NEW_", not just the prefix.
            Regex newFlagRemover = new Regex("NEW_");
            Regex replaceFlagRemover = new Regex(DerivedColumn.flagReplaceWithNumber);
            Regex startsWithNumberRemover = new Regex(DerivedColumn.flagStartsWithNumber);
            if (columnName.Contains("NEW_"))
                columnName = newFlagRemover.Replace(columnName, "");
            if (columnName.Contains(DerivedColumn.flagStartsWithNumber))
                columnName = columnName.Replace(DerivedColumn.flagStartsWithNumber, "");
            if (columnName.Contains(DerivedColumn.flagHasAcceptedSpecialCharacterColon))
                columnName = columnName.Replace(DerivedColumn.flagHasAcceptedSpecialCharacterColon, ":");
            if (columnName.Contains(DerivedColumn.flagHasAcceptedSpecialCharacterPeriod))
                columnName = columnName.Replace(DerivedColumn.flagHasAcceptedSpecialCharacterPeriod, ".");
            if (columnName.Contains(DerivedColumn.flagHasSpace))
                columnName = columnName.Replace(DerivedColumn.flagHasSpace, " ");
            if (columnName.Contains(DerivedColumn.flagHasHythen))
                columnName = columnName.Replace(DerivedColumn.flagHasHythen, "-");
            // When the number flag is present, the whole name is replaced: the flag and all
            // underscores are removed and the rest is converted by NumberConversion.ToNumber.
            if (columnName.Contains(DerivedColumn.flagReplaceWithNumber))
                columnName = NumberConversion.ToNumber(replaceFlagRemover.Replace(columnName, "").Replace("_", "")).ToString();
            return columnName;
        }

        /// <summary>
        /// Returns a new array with one object per row. Derived columns are added first under
        /// restored names, followed by input columns whose sanitized key equals an attribute's Name
        /// or alias.
        /// </summary>
        public static Newtonsoft.Json.Linq.JArray Keep(this Newtonsoft.Json.Linq.JArray queryTable, Dictionary<Attribute, string> attributes)
        {
            Newtonsoft.Json.Linq.JArray kept = new Newtonsoft.Json.Linq.JArray();
            foreach (Newtonsoft.Json.Linq.JObject row in queryTable)
            {
                Newtonsoft.Json.Linq.JObject preserved = new Newtonsoft.Json.Linq.JObject();
                foreach (var prop in row)
                {
                    if (prop.Key.Contains("NEW_"))
                    {
                        // Duplicate restored names make Add throw here, outside any try.
                        preserved.Add(replaceFlags(prop.Key), prop.Value);
                    }
                }

                foreach (var prop in row)
                {
                    try
                    {
                        // The key is compared after DerivedColumn.Replace with ValidCharacters,
                        // against both the attribute's Name and its alias.
                        var validAttributes = attributes.Where(a => a.Key.Name == DerivedColumn.Replace(prop.Key, DerivedColumn.ValidCharacters) || a.Value == DerivedColumn.Replace(prop.Key, DerivedColumn.ValidCharacters));
                        if (validAttributes.Count() > 0)
                        {
                            preserved.Add(prop.Key, prop.Value);
                        }
                    }
                    catch { }
                }
                kept.Add(preserved);
            }
            return kept;
        }

        /// <summary>
        /// Produces one declaration per attribute, named by its alias, with the non-nullable type
        /// and no value, for use by Interpreter.Parse.
        /// </summary>
        public static Parameter[] GetParameters(Dictionary<Attribute, string> attributes)
        {
            List<Parameter> parameters = new List<Parameter>();
            foreach (var attribute in attributes)
            {
                try
                {
                    parameters.Add(new Parameter(attribute.Value, attribute.Key.Type.GetActualType(false), null));
                }
                catch (Exception exp)
                {
                    // An unsupported attribute type from GetActualType ends up here, wrapped with
                    // a mapping message.
                    throw new Exception("Error while mapping expression: " + exp.Message);
                }
            }

            return parameters.ToArray();
        }

        /// <summary>
        /// Maps the framework type enum to a CLR type, with nullable selecting Nullable&lt;T&gt;
        /// for value types; for example Int with true gives int?.
        /// </summary>
        public static Type GetActualType(this XMIoT.Framework.Settings.Enums.Types type, bool nullable)
        {

            switch (type)
            {
                case XMIoT.Framework.Settings.Enums.Types.Long:
                    return nullable ? typeof(long?) : typeof(long);
                case XMIoT.Framework.Settings.Enums.Types.Boolean:
                    return nullable ? typeof(bool?) : typeof(bool);
                case XMIoT.Framework.Settings.Enums.Types.DateTime:
                    return nullable ? typeof(DateTime?) : typeof(DateTime);
                case XMIoT.Framework.Settings.Enums.Types.Double:
                    return nullable ? typeof(double?) : typeof(double);
                case XMIoT.Framework.Settings.Enums.Types.Int:
                    return nullable ? typeof(int?) : typeof(int);
                case XMIoT.Framework.Settings.Enums.Types.String:
                    // string is returned either way, because a reference type already accepts
                    // null.
                    return typeof(string);
                default:
                    // Any enum value outside the six handled cases throws.
                    throw new Exception("Unexpected conversion type " + type.ToString());
            }
        }

    }
}
