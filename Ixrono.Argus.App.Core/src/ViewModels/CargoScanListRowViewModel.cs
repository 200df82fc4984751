/*
 * Wraps one cargo for a row of the editable quantity list. It keeps the typed quantity as text and
 * snapshots the cargo's quantity at creation, so the list can tell which rows were edited. The
 * cargo itself is changed only when the list screen's Complete copies the parsed value back into
 * it.
 */
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class CargoScanListRowViewModel : ViewModelBase
    {
        public CargoScanParameter CargoScanParameter { get; }

        private string _enteredQuantity;

        public string EnteredQuantity
        {
            get => _enteredQuantity;
            set => SetProperty(ref _enteredQuantity, value);
        }

        /// <summary>
        /// Blank text gives null, "12" gives 12, and unparsable text such as "1x" also gives null
        /// rather than an error.
        /// </summary>
        public int? EnteredQuantityValue => string.IsNullOrWhiteSpace(EnteredQuantity) ? null : int.TryParse(EnteredQuantity, out var quantity) ? quantity : (int?)null;

        public int? InitialQuantity { get; set; }

        public string Reference => CargoScanParameter.Name;

        public int PlannedQuantity => CargoScanParameter.PlannedQuantity;

        /// <summary>
        /// Reduces to "not mandatory or already scanned": a row whose scan is mandatory can be
        /// edited only once its cargo has been scanned.
        /// </summary>
        public bool InputEnabled => !CargoScanParameter.ScanMandatory || (CargoScanParameter.ScanMandatory && CargoScanParameter.IsScanned);

        public bool Complete => CargoScanParameter.IsScanned;

        public CargoScanListRowViewModel(CargoScanParameter cargoScanParameter)
        {
            CargoScanParameter = cargoScanParameter;

            EnteredQuantity = cargoScanParameter.Quantity.HasValue ? cargoScanParameter.Quantity.ToString() : null;
            // Snapshot taken before any edits; Back compares the parsed entry against it.
            InitialQuantity = cargoScanParameter.Quantity;
        }

        private static string Normalize(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }
            foreach (var c in new char[] { '-', '_', '.', ',' })
            {
                input = input.Replace(c.ToString(), "");
            }
            return input.ToLower();
        }
    }
}
