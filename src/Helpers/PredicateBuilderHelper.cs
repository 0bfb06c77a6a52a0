using System;
using System.Linq.Expressions;

namespace Ralsano.Helpers
{
    /// <summary>
    /// Arma predicados combinables para los filtros de propiedades. El resultado sigue siendo un
    /// árbol de expresión que Entity Framework traduce a SQL: no usa Expression.Invoke, sino que
    /// reemplaza el parámetro del segundo lambda por el del primero.
    /// </summary>
    public static class PredicateBuilderHelper
    {
        /// <summary>
        /// Predicado neutro, punto de partida para ir agregando criterios con And.
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            return item => true;
        }

        /// <summary>
        /// Predicado que no cumple nadie, punto de partida para ir agregando alternativas con Or.
        /// </summary>
        public static Expression<Func<T, bool>> False<T>()
        {
            return item => false;
        }

        /// <summary>
        /// Combina dos predicados con AndAlso sobre un mismo parámetro.
        /// </summary>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            return Combina(expr1, expr2, Expression.AndAlso);
        }

        /// <summary>
        /// Combina dos predicados con OrElse sobre un mismo parámetro.
        /// </summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            return Combina(expr1, expr2, Expression.OrElse);
        }

        private static Expression<Func<T, bool>> Combina<T>(Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2,
            Func<Expression, Expression, BinaryExpression> operador)
        {
            var cuerpo2 = new ReemplazaParametro(expr2.Parameters[0], expr1.Parameters[0]).Visit(expr2.Body);
            return Expression.Lambda<Func<T, bool>>(operador(expr1.Body, cuerpo2), expr1.Parameters);
        }

        private class ReemplazaParametro : ExpressionVisitor
        {
            private readonly ParameterExpression _anterior;
            private readonly ParameterExpression _nuevo;

            public ReemplazaParametro(ParameterExpression anterior, ParameterExpression nuevo)
            {
                _anterior = anterior;
                _nuevo = nuevo;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                return node == _anterior ? _nuevo : base.VisitParameter(node);
            }
        }
    }
}
