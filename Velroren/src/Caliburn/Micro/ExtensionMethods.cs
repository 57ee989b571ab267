using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Caliburn.Micro
{
    /// <summary>
    /// A set of extension methods for availability cross platform.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets the name of an <see cref="Assembly"/>.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns>The assembly name.</returns>
        public static string GetAssemblyName(this Assembly assembly)
        {
            // Keeps the text before the first comma of the full name, dropping the Version,
            // Culture and PublicKeyToken parts. A name with no comma makes Remove throw
            // ArgumentOutOfRangeException.
            return assembly.FullName.Remove(assembly.FullName.IndexOf(','));
        }
        /// <summary>Gets attributes defined on a member.</summary>
        /// <typeparam name="T">The type of attribute to get.</typeparam>
        /// <param name="member">The member.</param>
        /// <param name="inherit">Inherit attribute from base class.</param>
        /// <returns>The defined attribute.</returns>
        public static IEnumerable<T> GetAttributes<T>(this MemberInfo member, Boolean inherit)
        {
            // Attributes not assignable to T are filtered out, and the result is empty when none
            // match.
            return Attribute.GetCustomAttributes(member, inherit).OfType<T>();
        }

        /// <summary>
        /// Applies the action to each element of the enumeration.
        /// </summary>
        /// <param name="enumerable">The enumerable.</param>
        /// <param name="action">The action.</param>
        public static void Apply<T>(this IEnumerable<T> enumerable, Action<T> action)
        {
            // Runs immediately and enumerates the source exactly once.
            foreach (T t in enumerable)
                action(t);
        }

        /// <summary>
        /// Gets the <see cref="MemberInfo"/> from the lambda expression.
        /// </summary>
        /// <param name="expression">The expression to parse.</param>
        /// <returns>The member info.</returns>
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            // The expression must be a lambda; any other expression fails this cast.
            var lambdaExpression = (LambdaExpression)expression;
            MemberExpression memberExpression;
            // A value-type member used where object is expected is wrapped in a Convert node, so
            // the member sits in the operand. A body that is neither shape throws
            // InvalidCastException.
            if (lambdaExpression.Body is UnaryExpression)
            {
                var unaryExpression = (UnaryExpression)lambdaExpression.Body;
                memberExpression = (MemberExpression)unaryExpression.Operand;
            }
            else memberExpression = (MemberExpression)lambdaExpression.Body;
            return memberExpression.Member;
        }
    }

}
