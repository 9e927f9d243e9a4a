using System;
using System.Linq.Expressions;

namespace LORRIRIA
{
    /// <summary>
    /// Names of the members of a type, taken from expressions so that they follow renames.
    /// </summary>
    public static class ReflectionInfo<T>
    {
        /// <summary>
        /// The name of the property or field that the expression reads, as in x => x.Name.
        /// </summary>
        public static string GetPropertyOrFieldName<TValue>(Expression<Func<T, TValue>> expression)
        {
            Expression body = expression.Body;
            if (body is UnaryExpression unary && body.NodeType == ExpressionType.Convert)
                body = unary.Operand;
            var member = body as MemberExpression;
            if (member == null)
                throw new ArgumentException("The expression does not read a property or field.", nameof(expression));
            return member.Member.Name;
        }
    }
}
