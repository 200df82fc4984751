/*
 * Shows a bound view only while its value is null and collapses it once any value is set. It is
 * the exact inverse of NotNullVisibilityValueConverter; parameter and culture are ignored.
 */
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;
using System.Diagnostics.CodeAnalysis;
using System;
using MvvmCross.Platforms.Android.Views;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Leave as is.")]
    [Preserve(AllMembers = true)]
    public class NullVisibilityValueConverter : MvxVisibilityValueConverter
    {
        #region Methods

        protected override MvxVisibility Convert(object value, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // An empty string, zero or false is not null, so each of them collapses the view.
            if (value == null)
            {
                return MvxVisibility.Visible;
            }

            return MvxVisibility.Collapsed;
        }

        #endregion Methods
    }
}
