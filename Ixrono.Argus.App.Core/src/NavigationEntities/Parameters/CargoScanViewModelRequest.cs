/*
 * Navigation parameter carrying the cargo scan parameters and the Id of the selected cargo.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.App.Core.NavigationEntities.Parameters
{
    public class CargoScanViewModelRequest
    {
        public CargoScanViewModelRequest()
        {

        }

        public CargoScanViewModelRequest(List<CargoScanParameter> cargoScanParameters, Guid? selectedCargoId = null)
        {
            CargoScanParameters = cargoScanParameters;
            // A missing selection is stored as Guid.Empty, so SelectedCargoId is never null and
            // readers must treat Guid.Empty as no selection.
            SelectedCargoId = selectedCargoId ?? Guid.Empty;
        }


        public List<CargoScanParameter> CargoScanParameters { get; set; }

        public Guid SelectedCargoId { get; set; }
    }
}
