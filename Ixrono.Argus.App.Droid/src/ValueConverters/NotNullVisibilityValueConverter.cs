/*
 * Shows a bound view when its value is non-null and collapses it otherwise, so the layout closes
 * up around it. It is the exact inverse of NullVisibilityValueConverter; parameter and culture are
 * ignored.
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
    public class NotNullVisibilityValueConverter : MvxVisibilityValueConverter
    {
        #region Methods

        protected override MvxVisibility Convert(object value, object parameter, global::System.Globalization.CultureInfo culture)
        {
            // Only a null reference collapses the view; an empty string, zero or false is still
            // non-null and gives Visible.
            if (value == null)
            {
                return MvxVisibility.Collapsed;
            }

            return MvxVisibility.Visible;
        }

        #endregion Methods
    }
}
