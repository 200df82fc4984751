/*
 * One row in the scanned-orders list, holding an order code and its task id. Its delete command
 * hands the row to the owning list view model, which removes it.
 */
using System;
using MvvmCross.Commands;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class TourScanListRowViewModel : ViewModelBase
    {
        private string _orderCode;
        public string OrderCode
        {
            get => _orderCode;
            set => SetProperty(ref _orderCode, value);
        }

        public Guid Id { get; set; }

        public TourScanListViewModel ListViewModel { get; set; }

        public IMvxCommand DeleteCommand { get; set; }

        public TourScanListRowViewModel()
        {
            DeleteCommand = new MvxCommand(Delete);
        }

        private void Delete()
        {
            ListViewModel.Delete(this);
        }
    }
}
