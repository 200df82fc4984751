/*
 * Shows the view when the string has at least one character and collapses it for null or empty; a
 * whitespace-only string counts as non-empty.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    public class StringInvertedVisibilityConverter : MvxBaseVisibilityValueConverter<string>
    {
        protected override MvxVisibility Convert(string value, object parameter, CultureInfo culture) =>
            !string.IsNullOrEmpty(value) ? MvxVisibility.Visible : MvxVisibility.Collapsed;
    }
}
