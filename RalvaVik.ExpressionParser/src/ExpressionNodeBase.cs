/*
 * Abstract base for expression tree nodes. Each node records the Types value it produces, and
 * GetValue evaluates it against a Context. The validation helpers let a parent node check a
 * child's type when the parent is built.
 */
using System;
using RalvaVik.ExpressionParser.Enums;

namespace RalvaVik.ExpressionParser
{
    internal abstract class ExpressionNodeBase
    {
        public ExpressionNodeBase(Types type)
        { Type = type; }

        public ExpressionNodeBase()
        {
            
        }
        public Types Type { get; protected set; }

        public abstract object GetValue(Context context, string name);

        /// <summary>
        /// Two numeric types match each other, as do two whole types, whatever their exact kinds.
        /// Otherwise the types must be equal, or an ArgumentException is thrown.
        /// </summary>
        public void ValidateArgumentType(Types expectedType)
        {
            bool hasCorrectType;
            if (Type.IsNumeric() && expectedType.IsNumeric())
                hasCorrectType = true;
            else if (Type.IsWhole() && expectedType.IsWhole())
                hasCorrectType = true;
            else
                hasCorrectType = Type == expectedType;

            if (!hasCorrectType)
                throw new ArgumentException(string.Format("The type does not match the comparison value type, expected type: {0}, received type: {1}", expectedType, Type));
        }

        /// <summary>
        /// Passing true requires a numeric type and false requires a whole type; anything else
        /// throws.
        /// </summary>
        public void ValidateArgumentType(bool numeric)
        {
            if (Type.IsNumeric() && numeric)
                return;
            if (Type.IsWhole() && !numeric)
                return;
            throw new ArgumentException(string.Format("The type does not match the comparison value type, expected type: {0}, received type: {1}", numeric ? "numeric" : "integer", Type));
            
        }
    }
}
