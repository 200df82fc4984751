/*
 * Shows activity details read-only: it preselects the proof of delivery whose key matches the
 * activity's, or none, and makes cargo not editable.
 */
using System.Linq;
using System.Threading.Tasks;
using Ixrono.Argus.App.Core.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class PeekActivityDetailsViewModel : ActivityDetailsViewModel
    {
        public override async Task Initialize()
        {
            await base.Initialize();

            SelectedProofOfDelivery = Activity.ProofOfDeliveryKey != null ? ProofOfDeliveries.FirstOrDefault(x => x.Key == Activity.ProofOfDeliveryKey) : null;
        }

        public override bool EditableCargos => false;
    }
}
