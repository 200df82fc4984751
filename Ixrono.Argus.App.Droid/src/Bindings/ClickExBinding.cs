using System;
using System.Windows.Input;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "ClickEx": runs the bound command on the control's ClickEx, so taps coming faster than the
    /// control's ClickHandler allows run it once.
    /// </summary>
    public abstract class ClickExBinding : MvxConvertingTargetBinding
    {
        private readonly Action<EventHandler> _unsubscribe;
        private ICommand _command;

        /// <summary>
        /// The Ex controls share no type for ClickEx, so each binding hands in how to subscribe.
        /// </summary>
        protected ClickExBinding(object target, Action<EventHandler> subscribe, Action<EventHandler> unsubscribe) : base(target)
        {
            _unsubscribe = unsubscribe;
            subscribe(OnClickEx);
        }

        public override Type TargetType => typeof(ICommand);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            _command = value as ICommand;
        }

        private void OnClickEx(object sender, EventArgs e)
        {
            if (_command != null && _command.CanExecute(null))
            {
                _command.Execute(null);
            }
        }

        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _unsubscribe(OnClickEx);
            }

            base.Dispose(isDisposing);
        }
    }
}
