// Stands in for MvvmCross's value converters (MvvmCross.Converters), which are not served here.
using System;
using System.Globalization;

namespace MvvmCross.Converters
{
    public interface IMvxValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class MvxValueConverter : IMvxValueConverter
    {
        public virtual object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value;
    }

    public abstract class MvxValueConverter<TFrom, TTo> : IMvxValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            => Convert(value is TFrom from ? from : default(TFrom), targetType, parameter, culture);

        protected virtual TTo Convert(TFrom value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }

    public interface IMvxValueConverterRegistry
    {
    }

    /// <summary>Converters by name. The layouts' bindings don't run here, so no converter is looked up and none is kept.</summary>
    public class MvxValueConverterRegistry : IMvxValueConverterRegistry
    {
    }
}
