/*
 * An MvvmCross visibility converter that shows the view for any non-empty Guid and collapses it
 * when the value is Guid.Empty.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    public class GuidVisibilityConverter : MvxBaseVisibilityValueConverter<Guid>
    {
        protected override MvxVisibility Convert(Guid value, object parameter, CultureInfo culture) =>
            value != Guid.Empty ? MvxVisibility.Visible : MvxVisibility.Collapsed;
    }
}
