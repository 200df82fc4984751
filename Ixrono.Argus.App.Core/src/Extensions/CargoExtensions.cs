/*
 * Builds cargo and eCMR load-carrier view models from an activity's shipments, and maps load
 * carriers back into result objects. Both builders walk every cargo of every shipment and merge
 * cargos with the same Id into one view model, so later shipments overwrite fields set by earlier
 * ones. Per-cargo features such as label scanning and temperature come from semicolon-separated
 * settings matched by IsSettingEnabledForCargo. Planned times come from GetPlannedDateTime.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.ViewModels;
using Ixrono.Argus.Models;
using Ixrono.Argus.Models.ECMR;
using Ixrono.Argus.Models.Enums;
using MvvmCross.Commands;
using System.Linq;

namespace Ixrono.Argus.App.Core.Extensions
{
    public static class CargoExtensions
    {
        /// <summary>
        /// Works like the activity version but with nullable bounds. Both bounds give one time when
        /// hour and minute match, and a range otherwise. Only a start gives After plus the time,
        /// only an end gives Before plus the time, and neither gives an empty string. The shipment
        /// must not be null.
        /// </summary>
        public static string GetPlannedDateTime(this PlanningShipment shipment, string dateTimeFormat)
        {
            if (string.IsNullOrWhiteSpace(dateTimeFormat))
            {
                dateTimeFormat = "HH:mm";
            }

            if (shipment.PlannedStart.HasValue)
            {
                if (shipment.PlannedEnd.HasValue)
                {
                    if (shipment.PlannedStart.Value.Hour == shipment.PlannedEnd.Value.Hour)
                    {
                        if (shipment.PlannedStart.Value.Minute == shipment.PlannedEnd.Value.Minute)
                        {
                            return shipment.PlannedStart.Value.ToString(dateTimeFormat);
                        }
                    }
                    return shipment.PlannedStart.Value.ToString(dateTimeFormat) + " - " + shipment.PlannedEnd.Value.ToString(dateTimeFormat);
                }
            }
            if (shipment.PlannedStart.HasValue)
            {
                return Text.After.Translate() + " " + shipment.PlannedStart.Value.ToString(dateTimeFormat);
            }
            else if (shipment.PlannedEnd.HasValue)
            {
                return Text.Before.Translate() + " " + shipment.PlannedEnd.Value.ToString(dateTimeFormat);
            }

            return string.Empty;
        }

        public static List<CargoViewModel> ConvertToCargoViewModels(this Activity activity, IMvxCommand<Guid> scanCommand, bool editable = false, string dateTimeFormat = null, string cargoTypeOfScanningLabels = null, string cargoTemperatureSetting = null)
        {
            var viewModels = new List<CargoViewModel>();

            foreach (var shipment in activity.Shipments)
            {
                foreach (var entity in shipment.Cargos)
                {
                    // A cargo Id seen in an earlier shipment reuses its view model, so the result
                    // holds one entry per distinct Id.
                    var viewModel = viewModels.FirstOrDefault(x => x.Id == entity.Id);

                    if (viewModel == null)
                    {
                        viewModel = new CargoViewModel();
                        viewModels.Add(viewModel);
                    }

                    // TypeOfCargo must be set before the two setting checks, because
                    // IsSettingEnabledForCargo builds its match string from it.
                    viewModel.TypeOfCargo = entity.TypeOfCargo;
                    var scanningLabels = !string.IsNullOrEmpty(cargoTypeOfScanningLabels) && viewModel.IsSettingEnabledForCargo(shipment.ShipmentType, cargoTypeOfScanningLabels);
                    viewModel.TemperatureEnabled = !string.IsNullOrEmpty(cargoTemperatureSetting) && viewModel.IsSettingEnabledForCargo(shipment.ShipmentType, cargoTemperatureSetting);
                    viewModel.Id = entity.Id;
                    // Runs after the label-scanning flag is known; a reused view model carries
                    // over its existing QuantityString or ScannedLabels.
                    viewModel.QuantityString = GetQuantityString(scanningLabels, entity, viewModel);
                    viewModel.ShipmentId = shipment.ShipmentId;
                    viewModel.ShipmentType = string.IsNullOrWhiteSpace(entity.LoadUnloadType) ? string.Empty : entity.LoadUnloadType.Translate();
                    viewModel.ShipmentTypeOfCargo = shipment.TypeOfCargo;
                    // Cargo counted by scanned labels cannot be edited by hand.
                    viewModel.Editable = editable && !scanningLabels;
                    viewModel.Reference = !string.IsNullOrWhiteSpace(entity.Reference) ? entity.Reference : shipment.Reference;
                    viewModel.PlannedDateTime = GetPlannedDateTime(shipment, dateTimeFormat);
                    // Editable cargo shows only the plan, e.g. "5"; otherwise it shows planned
                    // over realised, e.g. "5/3", with a missing Quantity shown as 0.
                    viewModel.PlannedQuantity = editable ? string.Format("{0}", entity.PlannedQuantity) : string.Format("{0}/{1}", entity.PlannedQuantity, entity.Quantity.GetValueOrDefault());
                    viewModel.PlannedQuantityLabel = editable ? Text.PlannedQuantity.Translate() : Text.PlannedRealised.Translate();
                    // Scanning needs editable mode plus either a scan value on the cargo or label
                    // scanning for this cargo type.
                    viewModel.ScanEnabled = (!string.IsNullOrEmpty(entity.ScanValue) || scanningLabels) && editable;
                    viewModel.ScanMandatory = entity.ScanMandatory && viewModel.ScanEnabled;
                    viewModel.ExecuteScanCommand = scanCommand;
                    viewModel.ScanningLabels = scanningLabels;
                }
            }

            return viewModels;
        }

        /// <summary>
        /// With label scanning, the quantity is the count of scanned labels, or null when no label
        /// list exists. Otherwise the cargo's own QuantityString wins, and when that is empty the
        /// view model keeps what it already had.
        /// </summary>
        private static string GetQuantityString(bool scanningLabels, PlanningCargo entity, CargoViewModel cargo)
        {
            if (scanningLabels)
            {
                return cargo.ScannedLabels?.Count().ToString();
            }

            if (string.IsNullOrEmpty(entity.QuantityString))
            {
                return cargo.QuantityString;
            }

            return entity.QuantityString;
        }

        /// <summary>
        /// Builds eCMR load carriers with the same merge-by-Id walk; here scanning depends only on
        /// the cargo's ScanValue. isLocation decides which shipment type marks a carrier as
        /// receiver: delivery shipments when true, pickup shipments when false. IsReceiver is only
        /// ever set to true, so once any merged shipment qualifies it stays true.
        /// </summary>
        public static List<EcmrLoadCarrierViewModel> Convert(this Activity activity, bool isLocation, IMvxCommand<Guid> scanCommand, string dateTimeFormat = null)
        {
            var viewModels = new List<EcmrLoadCarrierViewModel>();

            foreach (var shipment in activity.Shipments)
            {
                foreach (var entity in shipment.Cargos)
                {
                    var viewModel = viewModels.FirstOrDefault(x => x.Id == entity.Id);
                    if (viewModel == null)
                    {
                        viewModel = new EcmrLoadCarrierViewModel();
                        viewModels.Add(viewModel);
                    }

                    viewModel.Id = entity.Id;
                    viewModel.LoadUnloadType = entity.LoadUnloadType;
                    // A planned quantity of 0 shows as an empty field rather than "0".
                    viewModel.PlannedQuantity = entity.PlannedQuantity == 0 ? "" : entity.PlannedQuantity.ToString();
                    viewModel.QuantityString = !string.IsNullOrEmpty(entity.QuantityString) ? entity.QuantityString : viewModel.QuantityString;
                    viewModel.CargoId = entity.CargoId;
                    viewModel.ShipmentType = string.IsNullOrWhiteSpace(entity.LoadUnloadType) ? string.Empty : entity.LoadUnloadType.Translate();
                    viewModel.TypeOfCargo = entity.TypeOfCargo;
                    viewModel.Reference = shipment.Reference;
                    viewModel.PlannedDateTime = GetPlannedDateTime(shipment, dateTimeFormat);
                    viewModel.ScanEnabled = !string.IsNullOrEmpty(entity.ScanValue);
                    viewModel.ScanMandatory = entity.ScanMandatory && viewModel.ScanEnabled;
                    viewModel.ExecuteScanCommand = scanCommand;
                    //Location Sender when Home Location
                    //Location Receiver when Destination Location
                    if (isLocation && shipment.ShipmentType == ShipmentType.DeliveryShipment
                        || !isLocation && shipment.ShipmentType == ShipmentType.PickupShipment)
                        viewModel.IsReceiver = true;
                }
            }

            return viewModels;
        }

        /// <summary>
        /// Reverses Convert for saving: the display string PlannedQuantity is parsed back with
        /// TryParseStringToInt, and Quantity becomes RealisedQuantity.
        /// </summary>
        public static List<EcmrLoadCarrierResult> ConvertToResults(this List<EcmrLoadCarrierViewModel> loadCarriers) => loadCarriers.Select(x => new EcmrLoadCarrierResult()
        {
            Id = x.Id,
            CargoId = x.CargoId,
            PlannedQuantity = x.PlannedQuantity.TryParseStringToInt(),
            RealisedQuantity = x.Quantity,
            Reference = x.Reference,
            TypeOfCargo = x.TypeOfCargo,
            LoadUnloadType = x.LoadUnloadType
        }).ToList();

        /// <summary>
        /// Returns true when the setting lists an entry for this shipment type combined with this
        /// cargo type.
        /// </summary>
        public static bool IsSettingEnabledForCargo(this CargoViewModel cargoViewModel, ShipmentType type, string setting)
        {
            if (string.IsNullOrEmpty(setting))
            {
                return false;
            }
            // Example: a DeliveryShipment with cargo type "Pallet" gives
            // "deliveryshipment_pallet". Once lowercased, the setting
            // "DeliveryShipment_Pallet;PickupShipment_Box" contains a matching entry.
            var compareString = $"{type}_{cargoViewModel.TypeOfCargo}".ToLower();
            // RemoveEmptyEntries skips stray separators such as a trailing ";".
            var result = setting.ToLower().Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var settingValue in result)
            {
                if (settingValue.IsEquals(compareString))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
