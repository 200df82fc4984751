using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    /// <summary>
    /// Shows the view for true and collapses it for false.
    /// </summary>
    public class BooleanInvertedVisibilityConverter :MvxBaseVisibilityValueConverter<bool>
    {
        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture) =>
            value ? MvxVisibility.Visible : MvxVisibility.Collapsed;
    }
}
