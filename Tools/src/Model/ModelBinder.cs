using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Tools.Model
{
    public static class ModelBinder
    {
        /// <summary>
        /// Calls the action each time the source raises PropertyChanged for the property, given as
        /// () =&gt; source.Property.
        /// </summary>
        public static void Bind<T>(INotifyPropertyChanged source, Expression<Func<T>> property, Action action)
        {
            var name = ((MemberExpression)property.Body).Member.Name;
            source.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == name) action();
            };
        }
    }
}
