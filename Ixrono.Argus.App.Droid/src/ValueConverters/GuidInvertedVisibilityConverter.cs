/*
 * An MvvmCross visibility converter that shows the view only for Guid.Empty and collapses it for
 * any other Guid, the reverse of GuidVisibilityConverter.
 */
using System;
using System.Globalization;
using MvvmCross.Plugin.Visibility;
using MvvmCross.UI;

namespace Ixrono.Argus.App.Droid.ValueConverters
{
    public class GuidInvertedVisibilityConverter : MvxBaseVisibilityValueConverter<Guid>
    {
        protected override MvxVisibility Convert(Guid value, object parameter, CultureInfo culture) =>
            value == Guid.Empty ? MvxVisibility.Visible : MvxVisibility.Collapsed;
    }
}
