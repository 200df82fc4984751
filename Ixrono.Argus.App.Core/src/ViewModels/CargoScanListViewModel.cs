/*
 * Shows every cargo as an editable row. Back asks for confirmation when a typed quantity differs
 * from its starting value. Complete copies the parsed quantities into the shared cargo objects for
 * the rows that allow input, then returns the cargo list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class CargoScanListViewModel : CargoScanBaseViewModel
    {
        public List<CargoScanListRowViewModel> Source { get; set; }

        public IMvxCommand CompleteCommand { get; private set; }

        public override void Prepare(CargoScanViewModelRequest parameter)
        {
            base.Prepare(parameter);

            // One row per cargo, in the same order; each row holds the same cargo object, so
            // Complete writes through to the caller's list.
            Source = Cargos.Select(e => new CargoScanListRowViewModel(e)).ToList();
        }

        public override void Prepare()
        {
            base.Prepare();

            CompleteCommand = new MvxAsyncCommand(Complete);
        }

        protected override async Task Back()
        {
            // Compares typed values rather than cargo quantities, because cargos are unchanged
            // until Complete; e.g. initial 3 and a cleared field give 3 against 0, so the dialog
            // appears.
            if (Source.Any(e => e.InitialQuantity.GetValueOrDefault() != e.EnteredQuantityValue.GetValueOrDefault()))
            {
                if (await ShowConfirmDialog(nameof(Text.CargoScanBackConfirmation), "Ok", "Cancel"))
                {
                    await NavigationService.Close(this);
                }
            }
            else
            {
                await NavigationService.Close(this);
            }
        }

        private async Task Complete()
        {
            foreach (var s in Source)
            {
                // Rows without input enabled keep their quantity; an enabled row with blank or
                // unparsable text gets a null quantity.
                if (s.InputEnabled)
                {
                    s.CargoScanParameter.Quantity = s.EnteredQuantityValue;
                }
            }

            await NavigationService.Close(this, Cargos);
        }
    }
}
