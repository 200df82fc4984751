/*
 * A bindable label, value and placeholder for one form field. Each setter goes through SetProperty
 * from the ViewModelBase, which keeps the backing field and raises the change notification for the
 * property named by the lambda, so a bound view refreshes when any of the three changes.
 */
using Ixrono.Argus.App.Core.ViewModels;

namespace Ixrono.Argus.App.Core.ChildViewModels
{
    public class EcmrFieldViewModel : ViewModelBase
    {
        private string _label;
        private string _value;
        private string _placeHolder;

        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                SetProperty(() => Label, ref _label, value);
            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                SetProperty(() => Value, ref _value, value);
            }
        }

        public string PlaceHolder
        {
            get
            {
                return _placeHolder;
            }

            set
            {
                SetProperty(() => PlaceHolder, ref _placeHolder, value);
            }
        }
    }
}
