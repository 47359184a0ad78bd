/*
 * Composes boolean lambdas for query filters: And and Or join two predicates with AndAlso or
 * OrElse, and Combine produces one lambda whose parameter comes from the left side, using
 * ParameterReplacer to rewrite the right body onto it.
 */
using System;
using System.Linq.Expressions;

namespace Bellavex.Restaurant.Business
{
    /// <summary>
    /// Builds Where predicates piece by piece: start from True (for And chains) or False (for Or chains).
    /// The second body is rebound to the first one's parameter, so EF Core translates the result.
    /// </summary>
    public static class PredicateBuilder
    {
        /// <summary>
        /// Neutral start for And chains: True().And(p) accepts exactly what p accepts.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>() { return x => true; }

        public static Expression<Func<T, bool>> False<T>() { return x => false; }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Combine(left, right, Expression.AndAlso);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
        {
            return Combine(left, right, Expression.OrElse);
        }

        private static Expression<Func<T, bool>> Combine<T>(Expression<Func<T, bool>> left, Expression<Func<T, bool>> right,
            Func<Expression, Expression, BinaryExpression> merge)
        {
            var parameter = left.Parameters[0];
            // Without this rewrite, the right body would refer to a parameter that the new lambda
            // does not declare, and compiling or translating it would fail.
            var rightBody = new ParameterReplacer(right.Parameters[0], parameter).Visit(right.Body);
            return Expression.Lambda<Func<T, bool>>(merge(left.Body, rightBody), parameter);
        }

        private class ParameterReplacer : ExpressionVisitor
        {
            private readonly ParameterExpression _from;
            private readonly ParameterExpression _to;

            public ParameterReplacer(ParameterExpression from, ParameterExpression to)
            {
                _from = from;
                _to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Matches by reference, not by name, so only the right lambda's own parameter is
                // swapped and any other parameter is left unchanged.
                return node == _from ? _to : base.VisitParameter(node);
            }
        }
    }
}
