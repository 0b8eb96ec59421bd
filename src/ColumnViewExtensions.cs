using DevExpress.Data;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace alleBex
{
    internal static class ColumnViewExtensions
    {
        /// <summary>
        /// Both double and decimal map to the Decimal column kind.
        /// </summary>
        private static readonly Dictionary<Type, UnboundColumnType> TypeMapping = new()
        {
            { typeof(bool), UnboundColumnType.Boolean },
            { typeof(DateTime), UnboundColumnType.DateTime },
            { typeof(double), UnboundColumnType.Decimal },
            { typeof(decimal), UnboundColumnType.Decimal },
            { typeof(int), UnboundColumnType.Integer },
            { typeof(string), UnboundColumnType.String },
        };

        public static ColumnBinding<T> ToColumnQuery<T>(this ColumnView view, Autodesk.Revit.DB.Document currentDocument = null, bool throwExceptionOnMissingProperty = true)
        {
            return new ColumnBinding<T>(view, currentDocument, throwExceptionOnMissingProperty);
        }

        public static UnboundColumnType GetUnboundColumnType<T>()
        {
            // Any type missing from the map, including nullable types such as int?, falls back to
            // Object.
            return TypeMapping.GetValueOrDefault(typeof(T), UnboundColumnType.Object);
        }

        /// <summary>
        /// Converts an expression such as "x => x.Property" into a getter and setter of "Property"
        /// that will get and set the value.
        /// </summary>
        /// <param name="expression">The expression to convert.  Note: only properties can be set, since under the covers it uses the property's set method.</param>
        /// <returns>The property information for the property that is part of an item, and functions to get and set the value from an instance of the item.</returns>
        public static (PropertyInfo Property, Func<T, V> Getter, Action<T, V> Setter) CompileAccessors<T, V>(Expression<Func<T, V>> expression)
        {
            // drill into the expression until we find the right-most instance member access
            Expression currentExpression = expression.Body;

            // Strip compiler-inserted conversions first, such as the boxing in x =>
            // (object)x.Count when V is object, so that the member access underneath is found.
            while (currentExpression.NodeType == ExpressionType.Convert || currentExpression.NodeType == ExpressionType.ConvertChecked)
            {
                currentExpression = ((UnaryExpression)currentExpression).Operand;
            }

            if (currentExpression.NodeType != ExpressionType.MemberAccess)
            {
                throw new InvalidOperationException("Column binding expression must have leaf MemberAccess.");
            }

            var leafMemberAccess = (MemberExpression)currentExpression;

            // make sure the leaf member access is reached from the expression's parameter
            currentExpression = leafMemberAccess.Expression;

            // Walk back to the lambda's parameter. A chain rooted anywhere else, such as a
            // captured variable, constant or method call like x.Items.First().Name, is rejected.
            while (currentExpression.NodeType != ExpressionType.Parameter)
            {
                if (currentExpression.NodeType == ExpressionType.Convert || currentExpression.NodeType == ExpressionType.ConvertChecked)
                {
                    currentExpression = ((UnaryExpression)currentExpression).Operand;
                }
                else if (currentExpression.NodeType == ExpressionType.MemberAccess)
                {
                    currentExpression = ((MemberExpression)currentExpression).Expression;
                }
                else
                {
                    throw new InvalidOperationException("Column binding expression must have leaf MemberAccess.");
                }
            }

            // the leaf member must be a property
            var property = (PropertyInfo)leafMemberAccess.Member;

            // we now have the right-most member's set method
            var setMethod = property.SetMethod;
            Action<T, V> setter;
            try
            {
                // CreateDelegate throws when the property has no set method, when the setter's
                // instance type is not T (for example a nested chain like x.A.B), or when V
                // differs from the property type. Any of these leaves the setter null, so the
                // column is read-only.
                setter = (Action<T, V>)Delegate.CreateDelegate(typeof(Action<T, V>), setMethod);
            }
            catch (Exception)
            {
                setter = null;
            }

            // The getter runs the whole expression, including every intermediate member in the
            // chain, while the setter only writes the leaf property.
            return (property, expression.Compile(), setter);
        }
    }

    /// <summary>
    /// Contains information about a single column to be bound between a given property and a Dev Express grid column.
    /// </summary>
    internal class ColumnDescriptor
    {
        /// <summary>
        /// Creates a definition to bind the specified column.
        /// </summary>
        /// <param name="column">The column to bind.</param>
        public ColumnDescriptor(GridColumn column)
        {
            this.Column = column;
        }

        public GridColumn Column { get; }

        public Func<object, bool> ReadOnlyPredicate { get; set; }

        public Func<object, RepositoryItem> ColumnEditorFunction { get; set; }

        public Func<object, object> BindingGetter { get; set; }

        public Action<object, object> BindingSetter { get; set; }

        public bool IsOrdered { get; set; }

        public bool IsForHotKeys { get; set; }

        public StorageKey? UnitType { get; internal set; }
    }
}
