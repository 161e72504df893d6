namespace RalvaVik.Join
{
    /// <summary>
    /// Comparison operators allowed in a join condition, parsed from their symbol text.
    /// </summary>
    internal enum JoinOperator
    {
        /// <summary>
        /// =
        /// </summary>
        Equals,

        /// <summary>
        /// !=
        /// </summary>
        NotEquals,

        /// <summary>
        /// &lt;
        /// </summary>
        LessThan,

        /// <summary>
        /// &lt;=
        /// </summary>
        LessThanOrEquals,

        /// <summary>
        /// &gt;
        /// </summary>
        GreaterThan,

        /// <summary>
        /// &gt;=
        /// </summary>
        GreaterThanOrEquals,
    }
}
