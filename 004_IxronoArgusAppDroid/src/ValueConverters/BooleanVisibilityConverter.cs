using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    /// <summary>
    /// Inverted bool mapping: true hides the view, false shows it.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Leave as is.")]
    [Preserve(AllMembers = true)]
    public class BooleanVisibilityConverter : MvxBaseVisibilityValueConverter<bool>
    {
        #region Methods

        protected override MvxVisibility Convert(bool value, object parameter, CultureInfo culture)
        {
            // True collapses rather than hides, so the view takes no layout space.
            return value ? MvxVisibility.Collapsed : MvxVisibility.Visible;
        }

        #endregion Methods
    }
}
