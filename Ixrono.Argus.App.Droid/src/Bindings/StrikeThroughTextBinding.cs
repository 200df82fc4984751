using System;
using Android.Graphics;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace Ixrono.Argus.App.Droid.Bindings
{
    /// <summary>
    /// "StrikeThroughText": a bool bound to a TextView strikes its text through when true and
    /// leaves the other paint flags as they are.
    /// </summary>
    public class StrikeThroughTextBinding : MvxConvertingTargetBinding
    {
        public StrikeThroughTextBinding(TextView target) : base(target)
        {
        }

        public override Type TargetType => typeof(bool);

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValueImpl(object target, object value)
        {
            var textView = (TextView)target;
            textView.PaintFlags = value is true
                ? textView.PaintFlags | PaintFlags.StrikeThruText
                : textView.PaintFlags & ~PaintFlags.StrikeThruText;
        }
    }
}
