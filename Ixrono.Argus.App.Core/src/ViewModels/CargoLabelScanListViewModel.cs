/*
 * Shows the barcodes passed in, lets the user remove rows, and returns the same parameter object
 * holding the remaining codes. Each row gets Delete as its callback, so a removal edits
 * ScannedCodes directly.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;
using Ixrono.Argus.App.Core.ViewModels.Rows;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Ixrono.Argus.App.Core.ViewModels
{
	public class CargoLabelScanListViewModel : ViewModelSocketBase<CargoLabelScanParameter, CargoLabelScanParameter>
	{
		private CargoLabelScanParameter _parameter;

		public ObservableCollection<CargoLabelScanListRowViewModel> ScannedCodes { get; set; }

		public IMvxAsyncCommand CompleteCommand { get; set; }

		public override void Prepare(CargoLabelScanParameter parameter)
		{
			_parameter = parameter;

			ScannedCodes = new ObservableCollection<CargoLabelScanListRowViewModel>(
				parameter.ScannedCodes.Select(x => new CargoLabelScanListRowViewModel()
				{
					Barcode = x,
					DeleteBarCode = Delete
				})
			);

			CompleteCommand = new MvxAsyncCommand(Complete);
		}

		public void Delete(CargoLabelScanListRowViewModel row)
		{
			ScannedCodes.Remove(row);
		}

		public async Task Complete()
		{
			// Assigns a new list built from the remaining rows in their current order. The list
			// object passed in is not modified.
			_parameter.ScannedCodes = ScannedCodes.Select(x => x.Barcode).ToList();
			await NavigationService.Close(this, _parameter);
		}
	}
}
