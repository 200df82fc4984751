/*
 * Row for one scanned cargo label barcode. Its delete command hands the row to whichever owner
 * assigned DeleteBarCode.
 */
using System;
using MvvmCross.Commands;

namespace Ixrono.Argus.App.Core.ViewModels.Rows
{
    public class CargoLabelScanListRowViewModel : ViewModelBase
    {
        private string _barcode;
        
        public Action<CargoLabelScanListRowViewModel> DeleteBarCode;
        
        public string Barcode
        {
            get => _barcode;
            set => SetProperty(() => Barcode, ref _barcode, value);
        }

        public IMvxCommand DeleteCommand { get; private set; }
        
        public CargoLabelScanListRowViewModel()
        {
            DeleteCommand = new MvxCommand(Delete);
        }

        private void Delete()
        {
            // With no handler assigned, delete does nothing.
            DeleteBarCode?.Invoke(this);
        }
    }
}
