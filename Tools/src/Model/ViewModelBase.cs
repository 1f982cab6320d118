/*
 * Base for view models. It raises PropertyChanged by name, by the caller's member name, or by
 * lambdas that name a property. It can also raise a batch of names at once, either inline or
 * through ModelHelper's Post or Send paths.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Tools.Model
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public static bool DevMode { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no argument, the compiler fills in the calling member's name.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected internal void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            OnPropertyChanged(GetPropertyName(propertyExpression));
        }

        protected void NotifyPropertyChanged<T>(Expression<Func<T>> propertyExpression, bool? post = false)
        {
            NotifyPropertyChanged(post, GetPropertyName(propertyExpression));
        }

        protected void NotifyPropertyChanged(bool? post, params Expression<Func<object>>[] propertyExpressions )
        {
            NotifyPropertyChanged(post, propertyExpressions.Select(GetPropertyName).ToArray());
        }

        protected static string GetPropertyName<T>(Expression<Func<T>> propertyExpression)
        {
            // A lambda that returns a value type through Func<object>, such as
            // ()=>IsNotCulledVisibility of type Visibility, is wrapped in a conversion, so the
            // member sits under this UnaryExpression. Any other body shape throws
            // InvalidCastException.
            var body = propertyExpression.Body as UnaryExpression;
            // UnaryExpression occurs if property is ValueType
            if (body != null)
            {
                var operandMemberExpression = (MemberExpression)body.Operand;
                return operandMemberExpression.Member.Name;
            }
            // or just straight MemberExpression if it is ReferenceType (or nullable ValueType)
            return ((MemberExpression)propertyExpression.Body).Member.Name;
        }

        protected void NotifyPropertyChanged(bool? post, params string[] propertyNames)
        {
            // The handler and a copy of the names are captured now, so the action raises for the
            // subscribers and names present at this call even if it runs later.
            var handler = PropertyChanged;
            if (handler == null) return;
            var properties = propertyNames.ToList();
            Action action = () => {foreach (var name in properties) handler(this, new PropertyChangedEventArgs(name));};
            // A null post raises inline on the calling thread, true hands the action to
            // ModelHelper.Post, and false hands it to ModelHelper.Send. The default of false used
            // by the lambda overloads therefore goes through Send.
            if (post == null) action();
            else if (post == true)ModelHelper.Post(action);
            else  ModelHelper.Send(action);
        }
    }
}
