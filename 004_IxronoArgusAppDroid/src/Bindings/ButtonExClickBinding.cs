using System;
using System.Windows.Input;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using Ixrono.Argus.App.Droid.Controls;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "ClickEx": runs the bound command on the control's ClickEx, so taps coming faster than the
    /// control's ClickHandler allows run it once.
    /// </summary>
    public class ButtonExClickBinding : MvxConvertingTargetBinding
    {
        private ICommand _command;

        public ButtonExClickBinding(ButtonEx target) : base(target)
        {
            target.ClickEx += OnClickEx;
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
            if (isDisposing && Target is ButtonEx target)
            {
                target.ClickEx -= OnClickEx;
            }

            base.Dispose(isDisposing);
        }
    }
}
