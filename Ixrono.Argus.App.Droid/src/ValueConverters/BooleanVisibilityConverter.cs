/*
 * Turns a bound bool into an MvvmCross visibility value that the Android binding layer applies to
 * a view. Only the value decides the result, so any converter parameter or culture given in the
 * binding has no effect.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Leave as is.")]
    [Preserve(AllMembers = true)]
    public class BooleanVisibilityConverter : MvxBaseVisibilityValueConverter<bool>
    {
        #region Methods

        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture)
        {
            // False collapses rather than hides, so the view takes no layout space.
            return value ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }

        #endregion Methods
    }
}
