/*
 * Shared base for the cargo scan screens. It holds the cargo list passed in through navigation and
 * wires the back command. Both the hardware back button and the back command run Back. Back closes
 * without returning a result, and it asks for confirmation first when any cargo quantity differs
 * from its initial value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Ixrono.Argus.App.Core.NavigationEntities.Parameters;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class CargoScanBaseViewModel : ViewModelSocketBase<CargoScanViewModelRequest, List<CargoScanParameter>>
    {
        protected List<CargoScanParameter> Cargos;

        public override void Prepare(CargoScanViewModelRequest parameter)
        {
            Cargos = parameter.CargoScanParameters;
        }

        public override void Prepare()
        {
            base.Prepare();
            BackCommand = new MvxAsyncCommand(Back);
        }

        public override async Task<bool> OnBackPressed()
        {
            // Returning true marks the back press as handled, so only Back decides whether the
            // screen closes.
            await BackCommand.ExecuteAsync();
            return true;
        }

        protected virtual async Task Back()
        {
            // Nulls count as 0, so an initial null and a quantity of 0 are treated as unchanged; 2
            // against null counts as changed.
            if (Cargos.Any(e => e.InitialQuantity.GetValueOrDefault() != e.Quantity.GetValueOrDefault()))
            {
                // Cancelling the dialog keeps the screen open with its edits.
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
    }
}
