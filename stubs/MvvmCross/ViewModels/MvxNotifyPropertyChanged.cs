// Stands in for MvvmCross's MvxNotifyPropertyChanged (MvvmCross.ViewModels), which is not served here.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Property change notification. There is no UI thread here, so main-thread work runs inline.
    /// </summary>
    public abstract class MvxNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            return RaisePropertyChanged(GetPropertyName(property));
        }

        public virtual Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        /// <summary>Raised at once: there is no UI thread here to wait for.</summary>
        public virtual Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            PropertyChanged?.Invoke(this, changedArgs);
            return Task.CompletedTask;
        }

        /// <summary>Raised with an empty name, which listeners read as "every property".</summary>
        public virtual Task RaiseAllPropertiesChanged()
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(string.Empty));
        }

        protected void InvokeOnMainThread(Action action, bool maskExceptions = true)
        {
            try
            {
                action?.Invoke();
            }
            catch when (maskExceptions)
            {
            }
        }

        private static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            var body = property.Body;
            if (body is UnaryExpression unary)
                body = unary.Operand;
            if (body is MemberExpression member)
                return member.Member.Name;
            throw new ArgumentException("The expression must name a property", nameof(property));
        }
    }
}
