/*
 * Builds and compiles expression trees into delegates that read instance or static properties, or
 * call a parameterless constructor, without reflection on each call. It also reads property names
 * out of lambda expressions and adapts Action delegates into Func delegates that return 1. Every
 * builder compiles on each call, so callers are expected to keep the returned delegate.
 */
namespace jalneLio.Common
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    public static class ExpressionHelper
    {
        public static Func<object, object> GetPropertyGetter(Type declaringType, string fieldName)
        {
            // type _
            var parameterTypeExp = Expression.Parameter(typeof(object), "_");
            // The compiled lambda is equivalent to (object _) =>
            // (object)((declaringType)_).fieldName, so value-type results are boxed.
            // Expression.Property throws if declaringType has no such property.
            var fieldExp = Expression.Property(Expression.Convert(parameterTypeExp, declaringType), fieldName);
            var lambdaExp = Expression.Lambda(typeof(Func<object, object>), Expression.Convert(fieldExp, typeof(object)), parameterTypeExp);
            return (Func<object, object>)lambdaExp.Compile();
        }

        public static string GetPropertyName(Expression<Func<object>> expr)
        {
            // For a value-type property, () => x.Age is wrapped in a Convert node to object, so
            // the member is unwrapped from it. Any other unary node is rejected. A body that is
            // not a member access fails the cast below.
            var unaryExpr = expr.Body as UnaryExpression;
            if (unaryExpr != null && unaryExpr.NodeType != ExpressionType.Convert)
                throw new InvalidOperationException("Invalid expression");
            return ((MemberExpression)(unaryExpr != null ? unaryExpr.Operand : expr.Body)).Member.Name;
        }

        public static string GetPropertyName<T, U>(Expression<Func<T, U>> expr)
        {
            // Nothing is unwrapped here, so the body must be a member access directly.
            return ((MemberExpression)expr.Body).Member.Name;
        }

        public static Func<object> GetParameterlessCtorCall(ConstructorInfo ctorInfo)
        {
            if (ctorInfo == null)
                throw new ArgumentNullException(nameof(ctorInfo));
            if (ctorInfo.GetParameters().Length != 0)
                throw new ArgumentException("ctorInfo has parameters", nameof(ctorInfo));

            return Expression.Lambda<Func<object>>(
                    Expression.ConvertChecked(Expression.New(ctorInfo), typeof(object)),
                    new ParameterExpression[0])
                .Compile();
        }

        public static Func<TResult> GetStaticPropertyGetter<TResult>(Type declaringType, string fieldName)
        {
            // The search includes non-public static properties. The property's type must fit
            // TResult for Expression.Lambda to accept the body.
            var property = declaringType.GetProperty(fieldName,
                BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
            var fieldExp = Expression.Property(null, property);
            var lambdaExp = Expression.Lambda<Func<TResult>>(fieldExp, new ParameterExpression[0]);
            return lambdaExp.Compile();
        }

        public static MethodInfo GetMethodInfo(this Delegate d)
        {
            return d.Method;
        }

        // Converts an Action<T> (that returns void) to an Func<T, int> (that returns 1).
        public static Func<T, int> AsFunc<T>(this Action<T> action)
        {
            return arg =>
            {
                action(arg);
                return 1;
            };
        }

        public static Func<T1, T2, int> AsFunc<T1, T2>(this Action<T1, T2> action)
        {
            return (arg1, arg2) =>
            {
                action(arg1, arg2);
                return 1;
            };
        }
    }
}
