/*
 * Computes new columns on incoming JSON event batches from expressions that the user enters in an
 * edit grid, then publishes the batch reduced to the chosen output columns. Create maps every
 * input name to an identifier-safe form through VerifyList and Replace, then resolves each grid
 * expression with ParseExpression. ParseExpression inlines {column} references to other grid rows,
 * renames input names through MapExpression and lowercases True/False. Receive evaluates the
 * resolved expressions, keeps the output columns and raises OnPublish, or OnPublishError on any
 * failure. Validate and GetOutputAttributes overwrite the shared config and validation maps that
 * Receive later reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using DynamicExpresso;
using XMIoT.Framework.Settings.Enums;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.DerivedColumn
{
    public class DerivedColumn : IAgent, IReceivingAgent, IPublishesError
    {
        /// <summary>
        /// Requires at least two characters, so a one-letter name such as "x" fails and is sent
        /// through Replace, which returns "x" unchanged.
        /// </summary>
        public static readonly Regex Validator = new Regex(@"^([A-Za-z_])[A-Za-z0-9_]+$");
        /// <summary>
        /// Character class matching anything other than a letter, digit or underscore; Replace
        /// turns every such character into replacementChar.
        /// </summary>
        public static readonly string ValidCharacters = @"[^A-Za-z0-9_]";
        public static readonly string replacementChar = "_";
        /// <summary>
        /// These markers are substituted for specific characters so that names such as "a.b" and "a
        /// b" map to different identifiers ("a__Period__b" and "a__Space__b") instead of both
        /// becoming "a_b".
        /// </summary>
        public static readonly string flagReplaceWithNumber = "__ReplaceNumber__";
        public static readonly string flagStartsWithNumber = "__StartsNumber__";
        public static readonly string flagHasAcceptedSpecialCharacterColon = "__Colon__";
        public static readonly string flagHasSpace = "__Space__";
        public static readonly string flagHasAcceptedSpecialCharacterPeriod = "__Period__";
        public static readonly string flagHasHythen = "__Hythen__";
        public long UniqueId { get; set; }

        /// <summary>
        /// Keys are attributes and values are their identifier-safe names; expressions refer to the
        /// values, while event rows are still read by the original names.
        /// </summary>
        Dictionary<Attribute, string> validationMapInputs;
        Dictionary<Attribute, string> validationMapOutputs;

        public const string InputEndpoint = "Input";
        public const string OutputEndpoint = "Output";
        public const string DerivedColumnParam = "DerivedColumn";
        public const string ExpressionParam = "Expression";
        public const string TypeColumnParam = "TypeColumn";
        public const string EditGridParam = "EditGrid";
        /// <summary>
        /// When the parameter is absent or "ExistingAndNew", the input columns pass through
        /// alongside the derived ones; when it is "New", only grid columns are output.
        /// </summary>
        public const string PayloadChangeParameter = "PayloadChange";
        private const string PayloadChangeNew = "New";
        private const string PayloadChangeExistingAndNew = "ExistingAndNew";

        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnErrorArgs> OnPublishError;
         
        /// <summary>
        /// Only checked for null in Receive, as a sign that Create has run.
        /// </summary>
        string inputMap;
        string newExpr;
        Configuration config;
        public List<Attribute> outputAttributes;
        public List<Attribute> inputAttributes;
        public List<string> replaceColumns;
        /// <summary>
        /// Keyed by mapped output name; a null value marks a pass-through input column, and any
        /// other value is the fully resolved expression.
        /// </summary>
        public Dictionary<string, string> expressions        ; 

        public void Create(Configuration configuration)
        {
            // Both maps must exist before the GetOutputAttributes call below, which adds to
            // validationMapOutputs and also replaces config.
            validationMapInputs = new Dictionary<Attribute, string>();
            validationMapOutputs = new Dictionary<Attribute, string>();

            config = configuration;

            var inputs = GetInputAttributes(InputEndpoint, config.Parameters).Select(o => new Attribute(o.Name, o.Type));

            outputAttributes = GetOutputAttributes(OutputEndpoint, config.Parameters).Select(o => new Attribute(o.Name, o.Type)).ToList();
            inputAttributes = inputs.ToList();

            // Must run before getOutputs, because MapExpression and the pass-through keys read
            // validationMapInputs.
            VerifyList(inputAttributes, ref validationMapInputs);

            inputMap = $"new({string.Join(",", inputs.Select(input => $"Convert.{GetConvertMethodName(input.Type)}(it[\"{input.Name}\"]) as {input.Name}"))})";

            // Pass-through keys appear bare; derived keys appear as "(expression) as key".
            newExpr = $"new({string.Join(",", getOutputs().Select(output => string.IsNullOrEmpty(output.Value) ? $"{output.Key}" : $"({output.Value}) as {output.Key}"))})";
            
            expressions = getOutputs();
        }

        void VerifyList(List<Attribute> attributes, ref Dictionary<Attribute, string> validationMap)
        {
            // The map is passed by ref, so a null map is created here and handed back to the
            // caller's field.
            if (validationMap == null)
                validationMap = new Dictionary<Attribute, string>();

            foreach (Attribute i in attributes)
            {
                if (!IsValidCSharp(i.Name))
                {
                    validationMap.Add(i, Replace(i.Name, ValidCharacters));
                }
                else {
                    validationMap.Add(i, i.Name);
                }
            }
        }

        private Dictionary<string, string> getOutputs()
        {
            Dictionary<string, string> processedExpressions = new Dictionary<string, string>();
            // The indexer is read only when the key exists, so an absent setting counts as
            // ExistingAndNew.
            var payloadChange = config.Parameters.ContainsKey(PayloadChangeParameter) ? config[PayloadChangeParameter] : "";
            if (string.IsNullOrEmpty(payloadChange) || payloadChange == PayloadChangeExistingAndNew)
            {
                foreach (var attribute in validationMapInputs)
                {
                    processedExpressions.Add(attribute.Value, null);
                }
            }

            var grid = new EditList();
            grid.Value = config[EditGridParam];

            foreach (var row in (IEnumerable<IDictionary<string, object>>)grid.Rows)
            {
                string expressionLiteral = ParseExpression((string)row[ExpressionParam]);
                    // The derived name is mapped through Replace; if it matches an input's mapped
                    // name, the pass-through null entry is overwritten with the expression.
                    processedExpressions[Replace((string)row[DerivedColumnParam], ValidCharacters)] = expressionLiteral;
            }

            return processedExpressions;
        }

        /// <summary>
        /// Applies character-specific markers first and then replaces whatever invalid characters
        /// remain. For example, "1st reading" starts with a digit and becomes "__StartsNumber__1st
        /// reading", then "__StartsNumber__1st__Space__reading". "$price" has its first character
        /// swapped, giving "_price". A whole-number string gets the number marker plus the text
        /// from NumberToWords. An empty string passes through unchanged.
        /// </summary>
        public static string Replace(string stringInput, string regex)
        {
            var stringOutput = string.Copy(stringInput);

            if (int.TryParse(stringOutput, out int output))
                stringOutput = flagReplaceWithNumber + NumberConversion.NumberToWords(output);
            else if (stringOutput != "")
            {
                if (char.IsDigit(stringOutput[0])) stringOutput = flagStartsWithNumber + stringOutput;
                else if (!char.IsLetter(stringOutput[0])) stringOutput = "_" + stringOutput.Substring(1);

                if (stringOutput.Contains(":")) stringOutput = stringOutput.Replace(":", flagHasAcceptedSpecialCharacterColon);
                if (stringOutput.Contains(".")) stringOutput = stringOutput.Replace(".", flagHasAcceptedSpecialCharacterPeriod);
                if (stringOutput.Contains(" ")) stringOutput = stringOutput.Replace(" ", flagHasSpace);
                if (stringOutput.Contains("-")) stringOutput = stringOutput.Replace("-", flagHasHythen);
            }

            return Regex.Replace(stringOutput, regex, replacementChar);
        }

        /// <summary>
        /// Substitutes [column] tags with the row's own values, recursing both into values that
        /// themselves contain tags and into the result until no tags remain.
        /// </summary>
        public string ParseVariableExpression(string expr, JObject row)
        {
            Regex regex = new Regex(@"(?<=\[).+?(?=\])");
            Dictionary<string, string> fields = new Dictionary<string, string>();
            MatchCollection tags = regex.Matches(expr);
            foreach (Match tag in tags)
            {
                var fieldName = tag.Value;
                if (!fields.ContainsKey(fieldName)) fields.Add(fieldName, string.Empty);
            }

            foreach (var field in fields)
            {
                // The tag must equal a mapped input name; otherwise First throws
                // InvalidOperationException. The row is read by the matching attribute's original
                // name.
                var replacementValue = row[validationMapInputs.First(f => f.Value == field.Key).Key.Name].ToString();
                // An empty value is treated the same as a missing column.
                if (replacementValue == "") throw new Exception($"Error: Unable to find the column {field.Key} used in expression {expr}.");
                
                if(regex.Matches(replacementValue).Count > 0) replacementValue = ParseVariableExpression(replacementValue, row);

                // The parentheses keep the inserted value's precedence: [a]*3 with a = "1+2"
                // becomes (1+2)*3.
                expr = expr.Replace($"[{field.Key}]", $"({replacementValue})");
            }

            expr = ParseExpression(expr);
            if (regex.IsMatch(expr))
            {
                expr = ParseVariableExpression(expr, row);
            }

            return expr;
        }

        /// <summary>
        /// Resolves references to other grid rows recursively; the set holds the expressions
        /// already on the current resolution path.
        /// </summary>
        public string ParseExpression(string expr, HashSet<string> processedExpressions = null)
        {
            if (processedExpressions == null)
                processedExpressions = new HashSet<string>();

            // With A = "{B}" and B = "{A}", resolving "{B}" adds it to the set, recurses into
            // "{A}", then meets "{B}" again and throws.
            if (processedExpressions.Contains(expr))
                throw new Exception($"Circular dependency detected: {expr}");

            processedExpressions.Add(expr);

            // Matches {name} with no quote directly before the opening brace or after the closing
            // brace and no quote or closing brace inside, so quoted braces are not treated as
            // references.
            Regex regexExpr = new Regex(@"(?<![""'])\{[^'""}]*\}(?![""'])");
            Regex regexVar = new Regex(@"(?<=\[).+?(?=\])");

            if (regexVar.IsMatch(expr))
                expr = MapExpression(expr);

            Dictionary<string, string> fields = new Dictionary<string, string>();
            MatchCollection tags = regexExpr.Matches(expr);
            var grid = new EditList();
            grid.Value = config[EditGridParam];

            foreach (Match tag in tags)
            {
                var fieldName = tag.Value.Replace("{", "").Replace("}", "");
                if (!fields.ContainsKey(fieldName)) fields.Add(fieldName, string.Empty);
            }

            foreach (var field in fields)
            {
                // Looks the reference up by the grid's raw DerivedColumn name, not the mapped one;
                // a missing row or empty expression both give "".
                var replacementValue = (((IEnumerable<IDictionary<string, object>>)grid.Rows).FirstOrDefault(row => (string)row[DerivedColumnParam] == field.Key)?[ExpressionParam] as String ?? "");
                if (replacementValue == "") throw new Exception($"Error: Unable to find the column {field.Key} used in expression {expr}.");

                // Each branch gets its own copy of the set, so two sibling references to the same
                // column are not reported as a cycle.
                if (regexExpr.Matches(replacementValue).Count > 0)
                    replacementValue = ParseExpression(replacementValue, new HashSet<string>(processedExpressions));

                // With A = "{B}+1" and B = "[x]*2", the result is "([x]*2)+1"; the brackets
                // remain, and Receive later resolves them per row.
                expr = expr.Replace($"{{{field.Key}}}", $"({replacementValue})");
            }

            expr = MapExpression(expr);

            expr = ReplaceBooleans(expr);

            return expr;
        }

        /// <summary>
        /// Uses plain substring replacement in dictionary order, so a name is also rewritten where
        /// it appears inside a longer name or inside a string literal.
        /// </summary>
        public string MapExpression(string expr)
        {
            foreach (var item in validationMapInputs)
            {

                if (expr.Contains(item.Key.Name))
                    expr = expr.Replace(item.Key.Name, item.Value);
            }
            return expr;
        }

        public string ReplaceBooleans(string expr)
        {
            // The lookahead requires an even number of double quotes after the word, meaning it
            // lies outside a quoted literal. In x == True && s == "True", only the first True
            // becomes true.
            Regex rTrue = new Regex(@"\bTrue\b(?=[^""]*(?:""[^""]*""[^""]*)*$)");
            Regex rFalse = new Regex(@"\bFalse\b(?=[^""]*(?:""[^""]*""[^""]*)*$)");

            string modifiedExpr = rTrue.Replace(expr, "true");
            string reModifiedExpr = rFalse.Replace(modifiedExpr, "false");

            return reModifiedExpr;
        }

        public void Destroy()
        {
        }

        /// <summary>
        /// Fills the grid's first column dropdown and the expression script keywords with the
        /// current input names. It then populates the settings with the saved parameters; a failure
        /// to set the keywords is ignored.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            var settings = Settings.Parse(template);

            var grid = (EditList)settings.Find(EditGridParam);
            var colSettings = (DropDown)grid.Columns[0];
            var list = GetInputAttributes(InputEndpoint, parameters);

            colSettings.Options = list.Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();

            try
            {
                var expressionsettings = settings.Find(ExpressionParam) as ScriptBox;
                expressionsettings.ScriptKeywords = list.Select(o => new ScriptKeyword { Caption = o.Name, Name = o.Name, Type = o.Type.ToString() }).ToList();
                
            }
            catch(Exception) { }

            new Populator(parameters, true).Populate(settings);

            return settings.ToString();
        }

        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters, string activeControl, int activeIndex)
        {
            var settings = Settings.Parse(template);

            // This overload populates first and then overwrites the dropdown options and keywords
            // on the grid's own script column.
            new Populator(parameters, true).Populate(settings);

            var grid = (EditList)settings.Find(EditGridParam);
            var list = GetInputAttributes(InputEndpoint, parameters);

            var scriptParameter = grid.Find<ScriptBox>(ExpressionParam);
            scriptParameter.ScriptKeywords = list.Select(o => new ScriptKeyword { Caption = o.Name, Name = o.Name, Type = o.Type.ToString() }).ToList();

            var colSettings = (DropDown)grid.Columns[0];
            colSettings.Options = list.Select(i => new Option { DisplayMemeber = i.Name, ValueMemeber = i.Name }).ToList();

            return settings.ToString();
        }

        /// <summary>
        /// The handler fills ParentOutputs synchronously; with no subscriber attached, the event
        /// invocation throws NullReferenceException.
        /// </summary>
        public IEnumerable<Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            var args = new OnRequestParentOutputAttributesArgs(UniqueId, endpoint);
            OnRequestParentOutputAttributes(this, args);
            return args.ParentOutputs;
        }

        public IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // Replaces the shared config, which later reads in getOutputs, ParseExpression and
            // Validate use.
            config = new Configuration { Parameters = parameters };

            var list = new List<Attribute>();
            var payloadChange = parameters.ContainsKey(PayloadChangeParameter) ? config[PayloadChangeParameter] : "";

            if (string.IsNullOrEmpty(payloadChange) || payloadChange == PayloadChangeExistingAndNew)
                list = GetInputAttributes(InputEndpoint, config.Parameters).ToList(); 

            var grid = new EditList();
            grid.Value = config[EditGridParam];

            foreach (var row in (IEnumerable<IDictionary<string, object>>)grid.Rows)
            {
                // Enum.Parse is case-sensitive and throws on a type name that is not in the enum.
                var newOutput = new Attribute((string)row[DerivedColumnParam], (XMIoT.Framework.Settings.Enums.Types)Enum.Parse(typeof(XMIoT.Framework.Settings.Enums.Types), (string)row[TypeColumnParam]));

                int index = list.FindIndex(a => a.Name == newOutput.Name);

                // A grid column with an input's name replaces that input in place, keeping its
                // position; other grid columns are appended.
                if (index >= 0)
                {
                    list[index] = newOutput;
                    continue;
                }
                list.Add(newOutput);  
            }

            VerifyList(list, ref validationMapOutputs);

            return list;
        }

        public bool IsValidCSharp(string str)
        {
            return Validator.IsMatch(str);
        }

        public void Receive(string endpointName, JArray events)
        {
            try
            {
                // Does nothing until Create has built both strings.
                if (inputMap != null && newExpr != null)
                {
                    foreach (var calculatedField in expressions)
                    {
                        try
                        {
                            // Skips pass-through columns, which carry no expression.
                            if (string.IsNullOrEmpty(calculatedField.Value))
                                continue;

                            // Expressions without brackets have their line breaks flattened to
                            // spaces and are passed with the last flag false. Those still holding
                            // [column] tags are passed unchanged with the flag true. The result
                            // type comes from the output map entry whose mapped name equals the
                            // key.
                            if (!calculatedField.Value.Contains('['))
                                events.AddRowWithExpression(calculatedField.Value.Replace("\r\n", " ").Replace("\n", " "), validationMapInputs, calculatedField.Key, validationMapOutputs.First(f => f.Value == calculatedField.Key).Key.Type, this, false);
                            else
                                events.AddRowWithExpression(calculatedField.Value, validationMapInputs, calculatedField.Key, validationMapOutputs.First(f => f.Value == calculatedField.Key).Key.Type, this, true);
                        }
                        catch (Exception)
                        {
                            throw;
                        }
                    }

                    JArray keptEvents;

                    try
                    {
                        // Keep receives the output map; its failures are rewrapped with a
                        // packaging message and reach the outer catch.
                        keptEvents = events.Keep(validationMapOutputs);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error packaging results " + ex.Message);
                    }

                    // Invoked without a null check, so a missing subscriber throws here and is
                    // reported through OnPublishError.
                    OnPublish.Invoke(this, new OnPublishArgs(keptEvents));
                }
            }
            catch (Exception e)
            {
                // Every failure in Receive ends here, and the unmodified input events are attached
                // to the error.
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "Receive", "Derived Column failed to execute.", e.Message, events));
            }
        }

        public void Start()
        {
        }

        /// <summary>
        /// Returns the System.Convert method names used in inputMap; any type not listed throws.
        /// </summary>
        internal static string GetConvertMethodName(XMIoT.Framework.Settings.Enums.Types type)
        {
            switch (type)
            {
                case XMIoT.Framework.Settings.Enums.Types.Long: return "ToInt64";
                case XMIoT.Framework.Settings.Enums.Types.Boolean: return "ToBoolean";
                case XMIoT.Framework.Settings.Enums.Types.DateTime: return "ToDateTime";
                case XMIoT.Framework.Settings.Enums.Types.Double: return "ToDouble";
                case XMIoT.Framework.Settings.Enums.Types.Int: return "ToInt32";
                case XMIoT.Framework.Settings.Enums.Types.String: return "ToString";
            }

            throw new Exception("Unexpected conversion type " + type.ToString());
        }

        /// <summary>
        /// Resets config and validationMapInputs from the given parameters, so it changes state
        /// that Receive later reads. Each grid row is resolved and checked, with errors collected
        /// instead of thrown.
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            var result = new List<string>();

            config = new Configuration { Parameters = parameters };

            var grid = new EditList();
            var list = GetInputAttributes(InputEndpoint, parameters).ToList();

            grid.Value = config[EditGridParam];

            validationMapInputs = new Dictionary<Attribute, string>();
            VerifyList(list, ref validationMapInputs);

            int i = 0;

            foreach (var row in (IEnumerable<IDictionary<string, object>>)grid.Rows)
            {
                i++;
                try
                {
                    string expressionLiteral = ParseExpression((string)row[ExpressionParam]);
                    var parseOutput = "";

                    // Expressions still containing [column] tags can only be resolved against real
                    // row values, so they are skipped here.
                    if (expressionLiteral.Contains('['))
                    {
                        continue;
                    }
                    else
                        parseOutput = DynamicExtensions.ParseExpressionForErrors(expressionLiteral, validationMapInputs);

                    // ParseExpressionForErrors reports problems as text, where "" means no error;
                    // the message is prefixed with the column name.
                    if (parseOutput != "") result.Add($"Error in expression for {row[DerivedColumnParam]}: " + parseOutput);
                }
                catch (Exception ex)
                {
                    // Exceptions, such as an unknown reference or a cycle, are numbered by the
                    // count of errors collected so far.
                    result.Add($"Error {result.Count + 1}: " + ex.Message);
                }
            }

            return result.ToArray();
        }
    }

    /// <summary>
    /// Each extension parses with the current culture's rules and replaces any parse failure with a
    /// message that names the value and the target type.
    /// </summary>
    public static class AttributeExtensions
    {
        public static int ToInt32(this string value)
        {
            try
            {
                return int.Parse(value);
            }
            catch
            {
                throw new Exception("Error converting " + value + " to integer.");
            }

        }

        public static long ToInt64(this string value)
        {
            try
            {
                return long.Parse(value);
            }
            catch
            {
                throw new Exception("Error converting " + value + " to long.");
            }

        }

        public static double ToDouble(this string value)
        {
            try
            {
                return double.Parse(value);
            }
            catch
            {
                throw new Exception("Error converting " + value + " to double.");
            }

        }

        public static DateTime ToDateTime(this string value)
        {
            try
            {
                return DateTime.Parse(value);
            }
            catch
            {
                throw new Exception("Error converting " + value + " to DateTime.");
            }

        }

        public static bool ToBoolean(this string value)
        {
            try
            {
                return bool.Parse(value);
            }
            catch
            {
                throw new Exception("Error converting " + value + " to boolean.");
            }

        }
    }
}
