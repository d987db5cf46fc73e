using System;
using System.Linq.Expressions;
using System.Windows;

namespace SolvoMex.Shared.Windows
{
    /// <summary>
    /// A property of type T, read and written on any DependencyObject.
    /// </summary>
    public abstract class Property<T> : PropertyBase
    {
        public T this[DependencyObject o]
        {
            get
            {
                return (T)o.GetValue(m_Property);
            }
            set
            {
                o.SetValue(m_Property, value);
            }
        }
        /// <summary>
        /// Whether the value was set on o itself, rather than taken from the default or a parent.
        /// </summary>
        public bool IsSetOn(DependencyObject o)
        {
            return o.ReadLocalValue(m_Property) != DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// Registers the dependency property owned by TOwner and named after the member the expression
    /// reads.
    /// </summary>
    public class Property<TOwner, T> : Property<T>
    {
        public Property(Expression<Func<TOwner, T>> property, PropertyMetadata metadata)
        {
            m_Property = DependencyProperty.Register(((MemberExpression)property.Body).Member.Name, typeof(T), typeof(TOwner), metadata);
        }
    }
}
