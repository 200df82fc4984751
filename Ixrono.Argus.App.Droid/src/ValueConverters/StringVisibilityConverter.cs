/*
 * Shows the view only for a null or empty string and collapses it for any string with characters,
 * including whitespace.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    public class StringVisibilityConverter : MvxBaseVisibilityValueConverter<string>
    {
        protected override MvxVisibility Convert(string value, object parameter, CultureInfo culture) =>
            string.IsNullOrEmpty(value) ? MvxVisibility.Visible : MvxVisibility.Collapsed;
    }
}
