/*
 * Wraps a Vehicle for display. It exposes the vehicle's code and plate, and a selection command
 * that the creator assigns.
 */
using Ixrono.Argus.Models;
using MvvmCross.Localization;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Services;
using MvvmCross.Commands;

namespace Ixrono.Argus.App.Core.ChildViewModels
{
    public class VehicleViewModel : MvxViewModel
    {
        public Vehicle Vehicle { get; set; }
        public IMvxCommand SelectVehicleCommand { get; set; }
        /// <summary>
        /// Both pass-through properties return null while Vehicle is unset.
        /// </summary>
        public string VehicleCode => Vehicle?.Code;
        public string LicensePlate => Vehicle?.LicensePlate;

        /// <summary>
        /// Static, so every VehicleViewModel shares one binder, built on the first read of
        /// TextSource.
        /// </summary>
        static IMvxLanguageBinder _textSource;

        public IMvxLanguageBinder TextSource
        {
            get
            {
                if (_textSource == null)
                    _textSource = new MvxCustomLanguageBinder(Languages.GeneralNamespace, Languages.DefaultTranslations);

                return _textSource;
            }
        }
    }
}
