using System;
using System.Linq.Expressions;
using System.Reflection;

namespace EntityCache
{
    /// <summary>
    /// Rewrites a predicate written on an interface into the same predicate on a class that
    /// implements it: the parameter becomes the class, and each interface member it reads becomes
    /// the class's public member of the same name (so a query provider such as EF can translate
    /// it). A member the class does not have publicly is read through the interface.
    /// </summary>
    internal class TransformVisitor<TConcrete, TInterface> : ExpressionVisitor
    {
        private readonly ParameterExpression _from;
        private readonly ParameterExpression _to;

        private TransformVisitor(ParameterExpression from, ParameterExpression to)
        {
            _from = from;
            _to = to;
        }

        public static Expression<Func<TConcrete, bool>> Transform(Expression<Func<TInterface, bool>> expression)
        {
            if (expression == null)
                return null;
            var from = expression.Parameters[0];
            var to = Expression.Parameter(typeof(TConcrete), from.Name);
            var body = new TransformVisitor<TConcrete, TInterface>(from, to).Visit(expression.Body);
            return Expression.Lambda<Func<TConcrete, bool>>(body, to);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return node == _from ? _to : base.VisitParameter(node);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            if (node.Expression is ParameterExpression p && p == _from)
            {
                var member = typeof(TConcrete).GetProperty(node.Member.Name, BindingFlags.Public | BindingFlags.Instance) as MemberInfo
                             ?? typeof(TConcrete).GetField(node.Member.Name, BindingFlags.Public | BindingFlags.Instance);
                if (member != null)
                    return Expression.MakeMemberAccess(_to, member);
                return Expression.MakeMemberAccess(Expression.Convert(_to, typeof(TInterface)), node.Member);
            }
            return base.VisitMember(node);
        }
    }
}
