/*
 * Declares the operators, the callable function names and the value types that the parser and the
 * expression nodes switch on.
 */
using System;
 
namespace RalvaVik.ExpressionParser.Enums
{
    /// <summary>
    /// The parser never turns Between or In into operator nodes: it wraps the preceding value in a
    /// dedicated node when it reads them, and it rejects Like. These three therefore have no
    /// priority or result type.
    /// </summary>
    public enum Operand
    {
        Add, //  +
        Subtract, //  -
        Multiply, //  *
        Divide, //  /
        Mod, //  %
        GreaterThan, //  >
        GreaterThanOrEquals, //  >=
        LessThan, //  <
        LessThanOrEquals, //  <=
        Equality, //  ==
        Inequality, //  !=
        Or, //  || or or
        And, //  && or and
        /// <summary>
        /// Written as a word, which the parser matches case-insensitively, and followed by a
        /// parenthesised argument list.
        /// </summary>
        Between, // between
        /// <summary>
        /// Written as the word in, followed by a parenthesised list of candidate values.
        /// </summary>
        In,
        Like, //like
    }
 
    /// <summary>
    /// The parser looks a name up here with a case-sensitive Enum.TryParse on the identifier
    /// written before '('. The text must match a member name exactly, for example Substring and not
    /// substring.
    /// </summary>
    public enum Function
    {
        //UTILITY
        Iif,
        IsNull,
        IsNullOrEmpty,
        ToStr,
 
        //DATE TIME
        Now,
        LocalDateTimeNow,
        LocalDateTimeThisYear,
        LocalDateTimeLastYear,
        LocalDateTimeNextYear,
        LocalDateTimeTwoYearsAway,
        LocalDateTimeThisMonth,
        LocalDateTimeNextMonth,
        LocalDateTimeTwoMonthsAway,
        LocalDateTimeLastMonth,
        LocalDateTimeThisWeek,
        LocalDateTimeLastWeek,
        LocalDateTimeNextWeek,
        LocalDateTimeTwoWeeksAway,
        LocalDateTimeToday,
        Today,
        LocalDateTimeYesterday,
        LocalDateTimeTomorrow,
        LocalDateTimeDayAfterTomorrow,
        LocalDateTimeYearBeforeToday,
        GetDayOfWeek,
        GetDayOfYear,
        GetMilliSecond,
        GetSecond,
        GetMinute,
        GetHour,
        GetDay,
        GetMonth,
        GetYear,
        GetDate,
 
        //MATH
        Abs,
        Sqr,
        Power,
        Max,
        Min,
        Ceiling,
        Floor,
 
        //STRING
        Trim,
        Len,
        Substring,
        Upper,
        Lower,
        Concat,
        Replace,
        Reverse,
        Remove,
        PadLeft,
        PadRight,
        CharIndex,
        Insert,
        StartsWith,
        EndsWith,
        Contains,
 
        //TRIG
        Cos,
        Sin,
        Atn,
        Tan,
        Acos,
        Asin,
        Cosh,
        Sinh,
        Tanh,
        Atn2,
 
        //SIMPLE MATH
        Exp,
        Log,
        Log10,
        Sign,
        Round,
 
        //TYPE CONVERTERS
        ToLong,
        ToInt,
        ToFloat,
        ToDouble,
        ToDecimal,
 
        //DATE TIME UTIL
        IsSameDay,
        IsThisWeek,
        IsThisMonth,
        IsLastMonth,
        IsNextMonth,
        IsThisYear,
        IsLastYear,
        IsNextYear,
        IsYearToDate,
        
        IsJanuary,
        IsFebruary,
        IsMarch,
        IsApril,
        IsMay,
        IsJune,
        IsJuly,
        IsAugust,
        IsSeptember,
        IsOctober,
        IsNovember,
        IsDecember,
        
        DateDiffMilliSecond,
        DateDiffSecond,
        DateDiffMinute,
        DateDiffHour,
        DateDiffDay,
        DateDiffMonth,
        DateDiffYear,
 
        AddMilliSeconds,
        AddSeconds,
        AddMinutes,
        AddHours,
        AddDays,
        AddMonths,
        AddYears,
    }
 
    /// <summary>
    /// The parser types a numeric literal as Long when it has no decimal point and as Double when
    /// it has one. true and false are Boolean, and quoted text is String.
    /// </summary>
    public enum Types
    {
        String, // string
        Long, // long
        Double, // double
        Boolean, // bool
        DateTime, // DateTime
        Int, // int
    }
}
