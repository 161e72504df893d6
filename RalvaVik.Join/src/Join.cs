/*
 * Joins two event streams, Left and Right, on configured operand comparisons and publishes the
 * combined rows on "Output". Create reads the settings, maps each selected column to an input name
 * on one side, and builds the evaluators and the join sides. In context mode one side is cached
 * and the other streams against it; otherwise both sides feed a Reactive Extensions windowed Join
 * that closes windows after a date-diff span. Receive routes each batch to its side and then
 * publishes what the shared evaluator has collected. The settings, output-schema and validation
 * methods all set the same prefix and duplicate state first, because column aliasing reads it.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using XMIoT.Framework;
using XMIoT.Framework.Settings;
using static XMIoT.Framework.Settings.TokenBox;
using Attribute = XMIoT.Framework.Attribute;

namespace RalvaVik.Join
{
    /// <summary>
    /// Agent whose inputs are the Left and Right endpoints; every column a user selects or joins on
    /// is named by a prefix and an underscore, for example "L_Temp".
    /// </summary>
    public class Join : IAgent, IReceivingAgent, IPublishesError
    {
        //Inputs
        public const string LeftEndpoint = "Left";
        public const string RightEndpoint = "Right";

        //Settings
        private const string TypeParam = "Type"; //[INNER, LEFT OUTER, RIGHT OUTER, OUTER]
        private const string SelectListParam = "SelectList";
        private const string OnParam = "On";
        #region OnOperands
        private const string LeftOperandParam = "LeftOperand";
        private const string RightOperandParam = "RightOperand";
        private const string DateDiffUnitParam = "DateDiffUnit"; //["Hour","Minute","Second"]
        private const string DateDiffMaxParam = "DateDiffMax";
        private const string OperatorParam = "Operator"; //["=","!=",">=","<=",">","<"]

        #endregion
        private const string IsContextParam = "IsContext";
        private const string ContextEndpointParam = "ContextEndpoint"; //["Left","Right"]
        private const string IsPrefixDupsOnlyParam = "IsPrefixDupOnly";
        private const string LeftPrefixParam = "LeftPrefix"; //[PrefixName,""]
        private const string RightPrefixParam = "RightPrefix"; //[PrefixName,""]
        private IDisposable processSubscription;
        
        /// <summary>
        /// One JoinExpression per row of the On grid, each holding the real left input name, the
        /// operator and the real right input name.
        /// </summary>
        private JoinExpression[] OnExpression;

        private IJoinSide leftSide;
        private IJoinSide rightSide;
        private Configuration config;

        private string leftPrefix;
        private string rightPrefix;
        /// <summary>
        /// Names of inputs found on both sides; getSelectColumnPart reads it, so it must be filled
        /// before any aliasing.
        /// </summary>
        private string[] dupInputs;
        private bool isPrefixDupsOnly;

        /// <summary>
        /// Holds the On expressions and the output batch, which Receive drains after each input.
        /// </summary>
        private LeftSideEvaluator joinEvaluator;
        

        public long UniqueId { get; set; }
        /// <summary>
        /// Parsed from the configuration on every read, so config must already be set and hold
        /// "true" or "false", or bool.Parse throws.
        /// </summary>
        public bool OutputOnce => bool.Parse(config["OutputOnce"]);

        public event EventHandler<OnRequestParentOutputAttributesArgs> OnRequestParentOutputAttributes;
        public event EventHandler<OnPublishArgs> OnPublish;
        public event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        public event EventHandler<OnErrorArgs> OnPublishError;

        /// <summary>
        /// Must run before Receive, because it sets config, the sides and joinEvaluator that
        /// Receive uses.
        /// </summary>
        public void Create(Configuration configuration)
        {
            config = configuration;

            try
            {
                // Create opperands
                Dictionary<string, string> dummyParams = new Dictionary<string, string>();
                // The parent attributes come from the OnRequestParentOutputAttributes handler, so
                // one must be attached when Create runs.
                Attribute[] leftInputs = GetInputAttributes(LeftEndpoint, dummyParams).ToArray();
                Attribute[] rightInputs = GetInputAttributes(RightEndpoint, dummyParams).ToArray();
                // SelectList is a comma-separated list of aliased names such as
                // "L_Temp,R_Humidity".
                string[] selects = config[SelectListParam].Split(',');

                // Null prefixes fall back to "L" and "R", the same defaults the settings page
                // shows.
                leftPrefix = config[LeftPrefixParam] ?? "L";rightPrefix = config[RightPrefixParam] ?? "R";
                isPrefixDupsOnly = (config.Parameters.Any(p => p.Key == IsPrefixDupsOnlyParam) ? bool.Parse(config[IsPrefixDupsOnlyParam]) : false);
                // dupInputs is set before the loop below, so getSelectColumnPart can decide which
                // names get a prefix.
                dupInputs = leftInputs.Intersect(rightInputs).Select(d => d.Name).ToArray();

                Dictionary<string, string> leftSelects = new Dictionary<string, string>();
                Dictionary<string, string> rightSelects = new Dictionary<string, string>();

                foreach (string output in selects)
                {
                    // Each selected alias is checked against the left inputs first; only when no
                    // left alias matches is it looked up on the right.
                    Attribute leftInput = leftInputs.FirstOrDefault(l => getSelectColumnPart(leftPrefix,l.Name) == output);
                    // Keys are output names, values are input names; for example "L_[a.b]" maps to
                    // output "L_a_b" and input "[a.b]" when the prefix is "L".
                    if (leftInput != null)
                        leftSelects.Add(GetOutputName(output), leftInput.Name);
                    else
                    {
                        //MUST BE FROM RIGHT
                        Attribute rightInput = rightInputs.First(r => getSelectColumnPart(rightPrefix, r.Name) == output);
                        if (rightInput != null)
                            rightSelects.Add(GetOutputName(output), rightInput.Name);
                    }
                }

                // Each grid row names a left operand alias, an operator and a right operand alias,
                // and First throws if either alias matches no input.
                Grid onGrid = new Grid { Value = config[OnParam] };
                OnExpression = onGrid.Rows.Select(row => new JoinExpression(
                        leftInputs.First(l => getSelectColumnPart(leftPrefix, l.Name) == (string)row[LeftOperandParam]).Name,
                        (string)row[OperatorParam],
                        rightInputs.First(r => getSelectColumnPart(rightPrefix, r.Name) == (string)row[RightOperandParam]).Name
                    )
                ).ToArray();

                // Worked cases: "LEFT OUTER" gives padRight true and padLeft false, "RIGHT OUTER"
                // gives padRight false and padLeft true, "OUTER" sets both, and "INNER" sets
                // neither.
                bool padRight = config[TypeParam].ToUpperInvariant().Contains("OUTER") && !config[TypeParam].ToUpperInvariant().Contains("RIGHT"); //ie pad unmatched left-side data for LEFT OUTER and OUTER
                bool padLeft = config[TypeParam].ToUpperInvariant().Contains("OUTER") && !config[TypeParam].ToUpperInvariant().Contains("LEFT"); //ie pad unmatched right-side data for RIGHT OUTER and OUTER

                // The right side always gets a RightSideEvaluator that wraps this instance rather
                // than its own expressions.
                joinEvaluator = new LeftSideEvaluator(OnExpression, OutputOnce, leftSelects, rightSelects);

                //ie Context (Cache) or Temporal (Window) Join?
                bool isContext;
                // A missing or unparsable IsContext value is treated as false and leads to the
                // windowed join.
                if (bool.TryParse(config[IsContextParam], out isContext) && isContext)
                {
                    string contextEndpoint = config[ContextEndpointParam];

                    //Create appropriate join sides & join
                    if (contextEndpoint == LeftEndpoint) //Join direction is Right to Left
                    {
                        // The left side becomes the cached context; right-side events stream
                        // against it through the evaluator wrapper.
                        leftSide = new Context.ContextSide(LeftEndpoint, leftSelects, padRight);
                        rightSide = new Context.StreamSide(RightEndpoint, (Context.ContextSide)leftSide, rightSelects, padLeft, OutputOnce, new RightSideEvaluator(joinEvaluator));
                    }
                    else if (contextEndpoint == RightEndpoint) //Join direction is Left to Right
                    {
                        // The mirror case: the right side is cached, and left events are evaluated
                        // directly by joinEvaluator.
                        rightSide = new Context.ContextSide(RightEndpoint, rightSelects, padLeft);
                        leftSide = new Context.StreamSide(LeftEndpoint, (Context.ContextSide)rightSide, leftSelects, padRight, OutputOnce, joinEvaluator);
                    }
                }
                else
                {
                    //Create date diff timespan
                    TimeSpan maxDateDiff;
                    double dateDiffVal;
                    // For example DateDiffMax "5" with unit "Minute" gives a five-minute span; any
                    // other unit string throws.
                    if (double.TryParse(config[DateDiffMaxParam], out dateDiffVal))
                    {
                        switch (config[DateDiffUnitParam])
                        {
                            case "Hour": maxDateDiff = TimeSpan.FromHours(dateDiffVal); break;
                            case "Minute": maxDateDiff = TimeSpan.FromMinutes(dateDiffVal); break;
                            case "Second": maxDateDiff = TimeSpan.FromSeconds(dateDiffVal); break;
                            default: throw new Exception(config[DateDiffUnitParam] + " is not a recognised Date-Diff Unit");
                        }
                    }
                    else
                    {
                        throw new Exception("Date-Diff Max is not in a recognisable format");
                    }

                    // The windowed branch replaces joinEvaluator, so the windowed sides,
                    // EvaluateJoin and Receive all use this instance.
                    joinEvaluator = new LeftSideEvaluator(OnExpression, OutputOnce, leftSelects, rightSelects);

                    //Create join sides
                    leftSide = new Windowed.JoinSide(LeftEndpoint, maxDateDiff, joinEvaluator, leftSelects, EmitForNonMatch, EmitError);
                    rightSide = new Windowed.JoinSide(RightEndpoint, maxDateDiff, new RightSideEvaluator(joinEvaluator), rightSelects, EmitForNonMatch, EmitError);
                    // Rx Join pairs each left batch with every right batch whose windows overlap;
                    // each side's window ends through its closing function, which is told whether
                    // to pad unmatched rows. EvaluateJoin runs for each pair.
                    processSubscription = ((Windowed.JoinSide)leftSide).InputObservable
                        .Join(
                            ((Windowed.JoinSide)rightSide).InputObservable,
                            ((Windowed.JoinSide)leftSide).GetWindowClosedObservableFunction(padRight),
                            ((Windowed.JoinSide)rightSide).GetWindowClosedObservableFunction(padLeft),
                            EvaluateJoin)
                        .Subscribe();
                }
            }
            catch (Exception e)
            {
                // Any setup failure, including a missing alias or bad date-diff, surfaces as a
                // plain Exception with the inner message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Only windowed sides are disposed here, before the subscription that joins them.
        /// </summary>
        public void Destroy()
        {
            (leftSide as Windowed.JoinSide)?.Dispose();
            (rightSide as Windowed.JoinSide)?.Dispose();
            processSubscription?.Dispose();
        }

        /// <summary>
        /// Builds the settings page from the template and the current parameters, and sets controls
        /// shown or required by join mode.
        /// </summary>
        public string GetConfigurationTemplate(string template, IDictionary<string, string> parameters)
        {
            config = new Configuration { Parameters = parameters };
            Settings settings = Settings.Parse(template);
            new Populator(parameters, true).Populate(settings);

            DropDown isContext = (DropDown)settings.Find(IsContextParam);
            bool isContextVal;
            // If IsContext does not parse, isContextVal stays false, which shows the date-diff
            // controls and hides the context choice.
            bool.TryParse(isContext.Value.ToString(), out isContextVal);
            DropDown whichContext = (DropDown)settings.Find(ContextEndpointParam);
            whichContext.Postback = whichContext.Required = whichContext.Visible = isContextVal;

            DropDown dateDiffUnit = (DropDown)settings.Find(DateDiffUnitParam);
            NumberBox dateDiffMax = (NumberBox)settings.Find(DateDiffMaxParam);
            dateDiffMax.Visible = dateDiffMax.Required = !isContextVal;
            dateDiffUnit.Required = dateDiffUnit.Visible = !isContextVal;

            TextBox leftPrefixTextBox = (TextBox)settings.Find(LeftPrefixParam);
            // An absent or empty prefix shows as "L" or "R", matching the defaults Create uses.
            if (!parameters.ContainsKey(LeftPrefixParam) || String.IsNullOrEmpty(leftPrefixTextBox.Value))
            {
                leftPrefixTextBox.Value = "L";
            }

            TextBox rightPrefixTextBox = (TextBox)settings.Find(RightPrefixParam);
            if (!parameters.ContainsKey(RightPrefixParam) || String.IsNullOrEmpty(rightPrefixTextBox.Value))
            {
                rightPrefixTextBox.Value = "R";
            }

            List<Attribute> leftInputs = GetInputAttributes(LeftEndpoint, parameters).ToList();
            List<Attribute> rightInputs = GetInputAttributes(RightEndpoint, parameters).ToList();
            dupInputs = leftInputs.Intersect(rightInputs).Select(d => d.Name).ToArray();

            CheckBox isPrefixDupsOnlyObj = (CheckBox)settings.Find(IsPrefixDupsOnlyParam);
            // Without a saved value the checkbox starts unticked, and its value drives aliasing in
            // the option lists below.
            if (!parameters.ContainsKey(IsPrefixDupsOnlyParam)) isPrefixDupsOnlyObj.Value = false;
            isPrefixDupsOnly = isPrefixDupsOnlyObj.Value;

            // Options are filled only when both parents report attributes, since operands need one
            // column from each side.
            if (leftInputs.Count > 0 && rightInputs.Count > 0)
            {
                // These use the prefixes shown on the page, so the options match what Validate and
                // Create will check.
                IEnumerable<string> leftFields = leftInputs.Select(i => getSelectColumnPart(leftPrefixTextBox.Value, i.Name));
                IEnumerable<string> rightFields = rightInputs.Select(i => getSelectColumnPart(rightPrefixTextBox.Value, i.Name));

                TokenBox selectList = (TokenBox)settings.Find(SelectListParam);
                selectList.Options = leftFields.Select(l => new Option { DisplayMemeber = l, ValueMemeber = l }).ToList();
                selectList.Options.AddRange(rightFields.Select(l => new Option { DisplayMemeber = l, ValueMemeber = l }));
                // Drops saved selections that are no longer offered; with options "L_a,R_b", a
                // value "L_a,L_gone" becomes "L_a".
                if (selectList.Value != null) selectList.Value = String.Join(",", selectList.Value.Split(',').Where(t => selectList.Options.Any(o => o.ValueMemeber == t)));//Remove missing fields

                Grid onGrid = (Grid)settings.Find(OnParam);
                DropDown leftOp = (DropDown)onGrid.Columns.First(s => s.Key == LeftOperandParam);
                leftOp.Options = leftFields.Select(l => new Option { DisplayMemeber = l, ValueMemeber = l }).ToList();
                DropDown rightOp = (DropDown)onGrid.Columns.First(s => s.Key == RightOperandParam);
                rightOp.Options = rightFields.Select(r => new Option { DisplayMemeber = r, ValueMemeber = r }).ToList();
            }

            return settings.ToString();
        }

        /// <summary>
        /// Raises OnRequestParentOutputAttributes at once and returns whatever the handler put into
        /// ParentOutputs; the parameters argument is not read.
        /// </summary>
        public IEnumerable<Attribute> GetInputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            OnRequestParentOutputAttributesArgs args = new OnRequestParentOutputAttributesArgs(UniqueId, endpoint);
            OnRequestParentOutputAttributes.Invoke(this, args);
            return args.ParentOutputs;
        }

        public IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters)
        {
            // Sets the same prefix and duplicate state as Create, so output names match the
            // runtime mapping.
            config = new Configuration { Parameters = parameters };
            leftPrefix = config[LeftPrefixParam] ?? "L"; rightPrefix = config[RightPrefixParam] ?? "R";
            isPrefixDupsOnly = (config.Parameters.Any(p => p.Key == IsPrefixDupsOnlyParam) ? bool.Parse(config[IsPrefixDupsOnlyParam]) : false);

            if (config[SelectListParam] != null)
            {
                List<Attribute> leftInputs = GetInputAttributes(LeftEndpoint, parameters).ToList();
                List<Attribute> rightInputs = GetInputAttributes(RightEndpoint, parameters).ToList();
                dupInputs = leftInputs.Intersect(rightInputs).Select(d => d.Name).ToArray();

                //Add commma-separated SelectList columns - link output name to input types
                IEnumerable<Attribute> leftOutputs = config[SelectListParam].Split(',')
                    .Join(leftInputs,
                        output => output,
                        leftIn => getSelectColumnPart(leftPrefix, leftIn.Name),
                        (output, leftIn) => new Attribute(GetOutputName(output), leftIn.Type)
                    );
                IEnumerable<Attribute> rightOutputs = config[SelectListParam].Split(',')
                    .Join(rightInputs,
                        output => output,
                        rightIn => getSelectColumnPart(rightPrefix, rightIn.Name),
                        (output, rightIn) => new Attribute(GetOutputName(output), rightIn.Type)
                    );

                // Union merges both sides; an alias that matches on neither side gives no output
                // attribute.
                return leftOutputs.Union(rightOutputs).ToList();
            }
            else
                return Array.Empty<Attribute>();
        }

        /// <summary>
        /// Converts the JSON array into one dictionary per event before passing it to the side.
        /// </summary>
        public void Receive(string endpointName, JArray events)
        {
            IJoinSide joinSide;
            IDictionary<string, object>[] eventsRows = events.ToObject<IDictionary<string, object>[]>();

            // Endpoint names are compared with each side's Address; any other name throws.
            if (endpointName == leftSide.Address)
            {
                joinSide = leftSide;
            }
            else if (endpointName == rightSide.Address)
            {
                joinSide = rightSide;
            }
            else
                throw new Exception("Unexpected input source");

            joinSide.Receive(eventsRows);

            // Matches made while the side received this batch, here or in the windowed join, are
            // collected by joinEvaluator and drained here.
            var output = joinEvaluator.FetchOutputBatch();
            // Empty batches are not published, so an input with no match emits nothing here.
            if (output.Count > 0)
            {
                OnPublish?.Invoke(this, new OnPublishArgs(output, "Output"));
            }
        }

        public void Start()
        {

        }

        /// <summary>
        /// Returns numbered messages such as "Error 1: No left prefix."; an empty array means the
        /// parameters passed.
        /// </summary>
        public string[] Validate(IDictionary<string, string> parameters)
        {
            List<string> errors = new List<string>();

            //Assert prefixes aren't null
            string leftPrefix = parameters.ContainsKey(LeftPrefixParam) ? parameters[LeftPrefixParam] : string.Empty;
            string rightPrefix = parameters.ContainsKey(RightPrefixParam) ? parameters[RightPrefixParam] : string.Empty;

            if (string.IsNullOrEmpty(leftPrefix))
            {
                errors.Add($"Error {errors.Count + 1}: No left prefix.");
                // After reporting a missing prefix the default is used, so the remaining checks
                // still compare against aliased names.
                leftPrefix = "L";
            }

            if (string.IsNullOrEmpty(rightPrefix))
            {
                errors.Add($"Error {errors.Count + 1}: No right prefix.");
                rightPrefix = "R";
            }

            Attribute[] leftInputs = GetInputAttributes(LeftEndpoint, parameters).ToArray();
            Attribute[] rightInputs = GetInputAttributes(RightEndpoint, parameters).ToArray();
            dupInputs = leftInputs.Intersect(rightInputs).Select(d => d.Name).ToArray();
            // Set before aliasing below, since getSelectColumnPart reads both isPrefixDupsOnly and
            // dupInputs.
            isPrefixDupsOnly = (parameters.Any(p => p.Key == IsPrefixDupsOnlyParam) ? bool.Parse(parameters[IsPrefixDupsOnlyParam]) : false);

            //Assert all selecred columns exist in left & right input 
            List<string> leftInputsAliased = leftInputs.Select(l => getSelectColumnPart(leftPrefix, l.Name)).ToList();
            List<string> rightInputsAliased = rightInputs.Select(r => getSelectColumnPart(rightPrefix, r.Name)).ToList();
            // A missing, empty or whitespace SelectList counts as no fields selected.
            string[] selects = parameters.ContainsKey(SelectListParam) && !string.IsNullOrWhiteSpace(parameters[SelectListParam]) ? parameters[SelectListParam].Split(',') : Array.Empty<string>();
            if (selects.Any())
            {
                // A selected name passes if it matches an alias on either side.
                IEnumerable<string> missingSelectsFromInputs = selects.Where(select => !leftInputsAliased.Concat(rightInputsAliased).Any(i => select == i));
                if (missingSelectsFromInputs.Any())
                {
                    errors.Add($"Error {errors.Count + 1}: Selected fields are missing from inputs: " + String.Join(", ", missingSelectsFromInputs));
                }
            }
            else
            {
                errors.Add($"Error {errors.Count + 1}: No fields selected.");
            }

            //Assert all columns used in left & right conjuctions exist
            Grid onGrid = new Grid { Value = parameters.ContainsKey(OnParam) ? parameters[OnParam] : null };
            if (onGrid.Rows.Any())
            {
                // Left operands must match left aliases and right operands right aliases; a right
                // alias used on the left is reported as missing.
                IEnumerable<string> missingLeftOperands = onGrid.Rows.Select(row => (string)row[LeftOperandParam]).Where(leftOp => !leftInputsAliased.Any(l => l == leftOp));
                IEnumerable<string> missingRightOperands = onGrid.Rows.Select(row => (string)row[RightOperandParam]).Where(rightOp => !rightInputsAliased.Any(l => l == rightOp));

                IEnumerable<string> missingJoins = missingLeftOperands.Concat(missingRightOperands);

                if (missingJoins.Any())
                {
                    errors.Add($"Error {errors.Count + 1}: Operands are missing from inputs: " + String.Join(", ", missingJoins));
                }
            }
            else
            {
                // An empty or absent On grid is reported, since the join needs at least one
                // condition.
                errors.Add($"Error {errors.Count + 1}: No join condition.");
            }


            return errors.ToArray();
        }

        /// <summary>
        /// With prefix "L", input "Temp" becomes "L_Temp"; if duplicates-only prefixing is on and
        /// "Temp" is not in both inputs, it stays "Temp".
        /// </summary>
        private string getSelectColumnPart(string Prefix, string name)
        {
            //if Prefix is Duplicate Only and column doesn't appear twice, return without Prefix
            if (isPrefixDupsOnly && !dupInputs.Contains(name))
            {
                return name;
            }
            else
            {
                return String.Format("{0}_{1}", Prefix, name);
            }
        }
        public string GetOutputName(string selectName)
        {
            // Strips square brackets and turns dots into underscores, so "L_[a.b]" becomes
            // "L_a_b".
            return selectName.Replace("[", "").Replace("]", "").Replace(".", "_");
        }

        /// <summary>
        /// Called by Rx Join for each overlapping pair of left and right batches; it returns Unit
        /// because the results go into the evaluator's output batch.
        /// </summary>
        private System.Reactive.Unit EvaluateJoin(Windowed.InputBatch left, Windowed.InputBatch right)
        {
            try
            {
                foreach (IJoinData leftData in left.Batch)
                {
                    EvaluateDataToBatch(leftData, right);
                }
                return System.Reactive.Unit.Default;
            }
            catch (Exception e)
            {
                // Errors are published instead of thrown so the Rx subscription stays alive for
                // later batches.
                OnPublishError?.Invoke(this, new OnErrorArgs(UniqueId, DateTime.UtcNow, "EvaluateJoin", e.Message, null, values: null));
                return System.Reactive.Unit.Default;
            }
        }

        /// <summary>
        /// Compares one left row against every row in the right batch; matches mark both rows so
        /// their sides do not pad them later.
        /// </summary>
        private void EvaluateDataToBatch(IJoinData leftData, Windowed.InputBatch right)
        {
            foreach (IJoinData rightData in right.Batch)
            {
                // Skip Right-Data that's already matched (if OutputOnce is true)
                if (OutputOnce && rightData.IsMatched)
                {
                    continue;
                }
                else if (joinEvaluator.Evaluate(leftData, rightData, false))
                {
                    leftData.Matched();
                    rightData.Matched();

                    joinEvaluator.AddToOutputBatch(joinEvaluator.Combine(leftData, rightData));
                    
                    // Break out of loop when OutputOnce is true
                    if (OutputOnce)
                        break;
                }
            }
        }

        /// <summary>
        /// Publishes padded rows from a windowed side on "Output" directly, bypassing the
        /// evaluator's batch.
        /// </summary>
        private void EmitForNonMatch(JArray events)
        {
            OnPublish.Invoke(this, new OnPublishArgs(events, "Output"));
        }

        private void EmitError(OnErrorArgs args)
        {
            // Rebuilds the error with this agent's UniqueId and parses its string Data into a
            // JArray before publishing it.
            args = new OnErrorArgs(UniqueId, args.Timestamp, args.Source, args.Error, args.DetailedError, args.Data == null ? null : JArray.Parse(args.Data));
            OnPublishError?.Invoke(this, args);
        }
    }
}
