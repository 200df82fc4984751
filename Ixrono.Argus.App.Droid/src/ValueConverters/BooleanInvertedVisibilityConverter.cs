using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    /// <summary>
    /// Collapses the view for true and shows it for false.
    /// </summary>
    public class BooleanInvertedVisibilityConverter :MvxBaseVisibilityValueConverter<bool>
    {
        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture) =>
            value ? MvxVisibility.Collapsed : MvxVisibility.Visible;
    }
}
