/*
 * Holds the editable state of one cargo line: planned and entered quantities, scanned labels, scan
 * flags and a clamped temperature. The entered quantity comes either from the typed QuantityString
 * or, while ScanningLabels is on, from the number of ScannedLabels. PlannedQuantity is parsed the
 * same lenient way, and IsMandatoryScanCompleted compares the two numbers. Scanning is not done
 * here. ScanCommand only forwards this item's Id to whatever command the owner assigns to
 * ExecuteScanCommand.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.Extensions;
using Ixrono.Argus.App.Core.Services;
using Ixrono.Argus.App.Core.Services.Rest.Interfaces;
using Ixrono.Argus.App.Plugins;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;
using System;
using System.Collections.Generic;
using System.Linq;
using Ixrono.Argus.App.Core.Services.Interfaces;
using Ixrono.Argus.App.Core.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class CargoViewModel : MvxViewModel
    {
        /// <summary>
        /// The field is static, so every instance shares one binder, created on the first read of
        /// TextSource.
        /// </summary>
        private static IMvxLanguageBinder _textSource;
        public IMvxLanguageBinder TextSource
        {
            get
            {
                return _textSource ?? (_textSource = new MvxCustomLanguageBinder(Languages.GeneralNamespace, Languages.DefaultTranslations));
            }
        }
        #region properties

        public Guid Id { get; set; }
        public string ShipmentId { get; set; }
        public string ShipmentType { get; set; }
        public string ShipmentTypeOfCargo { get; set; }
        public string TypeOfCargo { get; set; }
        public string PlannedQuantity { get; set; }
        public string PlannedQuantityLabel { get; set; }

        public string QuantityHint
        {
            // Empty while scanning is mandatory; otherwise the text that Translate returns for the
            // key QuantityHint.
            get { return ScanMandatory ? "" : "QuantityHint".Translate(); }
        }

        private string _quantityString;
        public bool Editable { get; set; }
        public string Reference { get; set; }
        public string PlannedDateTime { get; set; }
        public bool IsScanned { get; set; }
        public bool IsManualEntry { get; set; }

        private bool _scanMandatory;
        private bool _scanEnabled;
        /// <summary>
        /// Starts as an empty list, so QuantityValue is 0 when scanning is switched on before any
        /// label arrives.
        /// </summary>
        private List<string> _scannedLabels = new List<string>();
        private bool _scanningLabels = false;
        private bool _temperatureEnabled = false;
        private decimal? _temperature;

        #endregion properties

        #region Mvx related Properties

        public string QuantityString
        {
            get { return _quantityString; }
            set
            {
                _quantityString = value;
                RaisePropertyChanged(() => QuantityString);
                // QuantityValue is parsed from this string, so its binding is notified as well,
                // not just the raw text.
                RaisePropertyChanged(() => QuantityValue);
            }
        }

        public bool IsMandatoryScanCompleted
        {
            // Computed on every read, with no change notification of its own. Example: IsScanned
            // and ScanMandatory are true, PlannedQuantity is "5" and three labels are scanned
            // while ScanningLabels is on, so 3 >= 5 gives false.
            get { return IsScanned && ScanMandatory && QuantityValue >= PlannedQuantityValue; }
        }

        public int QuantityValue
        {
            get
            {
                if (ScanningLabels)
                {
                    // While labels are being scanned, the typed text is ignored and the label
                    // count is the quantity.
                    return ScannedLabels.Count();
                }
                // When TryParse fails it leaves 0, so null, "", "abc", "2.5" or a number outside
                // the int range all count as 0.
                int.TryParse(QuantityString, out var quantity);
                return quantity;
            }
        }

        public int PlannedQuantityValue
        {
            get
            {
                // Parsed like QuantityValue, so "10" gives 10 and "10 pcs" gives 0.
                int.TryParse(PlannedQuantity, out var quantity);
                return quantity;
            }
        }

        public IMvxCommand ScanCommand { get; private set; }
        public IMvxCommand<Guid> ExecuteScanCommand { get; set; }

        #endregion Mvx related Properties

        public bool ScanMandatory
        {
            get { return _scanMandatory; }
            set
            {
                _scanMandatory = value;
                RaisePropertyChanged(() => ScanMandatory);
            }
        }

        public bool ScanEnabled
        {
            get { return _scanEnabled; }
            set
            {
                _scanEnabled = value;
                RaisePropertyChanged(() => ScanEnabled);
            }
        }

        public List<string> ScannedLabels
        {
            get { return _scannedLabels; }
            set
            {
                _scannedLabels = value;
                RaisePropertyChanged(() => ScannedLabels);
            }
        }

        public bool ScanningLabels
        {
            get { return _scanningLabels; }
            set
            {
                _scanningLabels = value;
                RaisePropertyChanged(() => ScanningLabels);
            }
        }
        public bool TemperatureEnabled
        {
            get { return _temperatureEnabled; }
            set
            {
                _temperatureEnabled = value;
                RaisePropertyChanged(() => TemperatureEnabled);
            }
        }

        public decimal? Temperature
        {
            get { return _temperature; }
            set
            {
                // Null is ignored and no change is raised, so once a value is set it cannot be
                // cleared through this setter.
                if (value == null) { return; }

                // The value is clamped to the range -99 to 99: 120 becomes 99, -150 becomes -99
                // and 36.5 is kept.
                if (value < -99) { _temperature = -99; }
                else if (value > 99) { _temperature = 99; }
                else { _temperature = value; }

                RaisePropertyChanged(() => Temperature);
            }
        }

        public CargoViewModel()
        {
            // If the owner has not set ExecuteScanCommand, running ScanCommand does nothing.
            ScanCommand = new MvxCommand(() => ExecuteScanCommand?.Execute(Id));
        }
    }
}
