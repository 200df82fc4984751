// Stands in for MvvmCross's localization (MvvmCross.Localization), which is not served here.
using System.Globalization;
using MvvmCross.Converters;

namespace MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
        string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs);
    }

    public interface IMvxLanguageBinder
    {
        string GetText(string entryKey);
    }

    /// <summary>Looks texts up in the IoC text provider under its namespace and type keys.</summary>
    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName = null, string typeName = null)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        /// <summary>The text provider registered now (a new setup may register another).</summary>
        protected IMvxTextProvider TextProvider => Mvx.IoCProvider.Resolve<IMvxTextProvider>();

        public virtual string GetText(string entryKey) => TextProvider.GetText(_namespaceName, _typeName, entryKey);

        public virtual string GetText(string entryKey, params object[] args) => TextProvider.GetText(_namespaceName, _typeName, entryKey, args);
    }

    /// <summary>Converts a language binder and a key (the converter parameter) to the text.</summary>
    public class MvxLanguageConverter : MvxValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            var binder = value as IMvxLanguageBinder;
            return binder == null || parameter == null ? null : binder.GetText(parameter.ToString());
        }
    }
}
