using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace SampleBrowser.Models
{
    /// <summary>
    /// Base of the bound models: raises PropertyChanged for the property that a lambda names.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        internal void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    public static class NotifyPropertyChangedExtensions
    {
        /// <summary>
        /// Raises PropertyChanged for the property named by the lambda, e.g. p => p.IsDev10.
        /// </summary>
        public static void NotifyPropertyChanged<T, TProperty>(this T source, Expression<Func<T, TProperty>> property)
            where T : NotifyPropertyChangedBase
        {
            source.RaisePropertyChanged(((MemberExpression)property.Body).Member.Name);
        }
    }
}
