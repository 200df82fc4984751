/*
 * Shows the scanned orders as deletable rows so wrong scans can be removed before a tour is
 * created. Each row keeps a back reference to this view model, which lets its delete command call
 * Delete and update both the visible rows and ScannedOrders.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class TourScanListViewModel : TourScanBaseViewModel
    {
        public ObservableCollection<TourScanListRowViewModel> Source { get; set; }

        public override void Prepare(List<TourScanResult> parameter)
        {
            ScannedOrders = parameter;
            Source = new ObservableCollection<TourScanListRowViewModel>(ScannedOrders.Select(e => new TourScanListRowViewModel
            {
                Id = e.Id,
                OrderCode = e.Code,
                ListViewModel = this
            }));
        }

        public override void Prepare()
        {
            base.Prepare();

            BackCommand = new MvxAsyncCommand(Back);
        }

        public void Delete(TourScanListRowViewModel rowViewModel)
        {
            // Removes the row and its order, so Complete no longer sends it.
            Source.Remove(rowViewModel);
            // Matching on Id removes every entry for that task, not just the first one.
            ScannedOrders.RemoveAll(e => e.Id == rowViewModel.Id);
        }

        private async Task Back()
        {
            await NavigationService.Close(this);
        }
    }
}
