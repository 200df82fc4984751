/*
 * Holds one load carrier row for binding: cargo and planning details as plain strings, an entered
 * quantity kept both as typed text and as a parsed integer, and a scan action. The view binds
 * ScanCommand, which forwards this row's Id to ExecuteScanCommand. A handler assigned from outside
 * can therefore serve many rows and tell them apart by Id. The label properties look up fixed
 * translation keys.
 */
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Ixrono.Argus.App.Core.Extensions;
using System;

namespace Ixrono.Argus.App.Core.ChildViewModels
{
    public class EcmrLoadCarrierViewModel : MvxViewModel
    {
        public EcmrLoadCarrierViewModel()
        {
            // Passes this carrier's Id to the owner's scan handler. Nothing happens when
            // ExecuteScanCommand is unset.
            ScanCommand = new MvxCommand(() =>
            {
                ExecuteScanCommand?.Execute(Id);
            });
        }

        /// <summary>
        /// Raw text exactly as typed, kept even when it does not parse, so the entry is shown back
        /// unchanged.
        /// </summary>
        private string _quantityString;
        private int? _quantityOtherParty;

        public Guid Id { get; set; }
        public string CargoId { get; set; }
        public string ShipmentType { get; set; }
        public string TypeOfCargo { get; set; }
        public string LoadUnloadType { get; set; }
        public string PlannedQuantity { get; set; }
        /// <summary>
        /// Only QuantityString raises a change here; the new value of Quantity is not announced
        /// separately.
        /// </summary>
        public string QuantityString
        {
            get
            {
                return _quantityString;
            }
            set
            {
                _quantityString = value;

                // Quantity is derived only here. Blank or non-integer text gives null; "12" and "
                // 12 " give 12.
                if (string.IsNullOrWhiteSpace(_quantityString))
                {
                    Quantity = null;
                }
                else
                {
                    // Integer parsing accepts a leading sign, so "-3" gives -3, while "1.5" or an
                    // overflowing "99999999999" gives null.
                    if (int.TryParse(_quantityString, out int quantity))
                    {
                        Quantity = quantity;
                    }
                    else
                    {
                        Quantity = null;
                    }
                }
                RaisePropertyChanged(() => QuantityString);
            }
        }
        /// <summary>
        /// Set only through QuantityString.
        /// </summary>
        public int? Quantity { get; private set; }
        public int? QuantityOtherParty
        {
            get
            {
                return _quantityOtherParty;
            }
            set
            {
                // Raises a change even when the value is unchanged.
                _quantityOtherParty = value;
                RaisePropertyChanged(() => QuantityOtherParty);
            }
        }
        public string Reference { get; set; }
        public string PlannedDateTime { get; set; }
        public bool IsReceiver { get; set; }
        /// <summary>
        /// Each read calls Translate again; nothing is cached in this class.
        /// </summary>
        public string ReceiverLabel => "Receiver".Translate();
        public string SenderLabel => "Sender".Translate();
        public string PlannedQuantityLabel => "PlannedQuantity".Translate();
        public string ScanLabel => "Scan".Translate();
        /// <summary>
        /// Plain auto-properties with no change notification, so later changes are not pushed to a
        /// bound view.
        /// </summary>
        public bool ScanMandatory { get; set; }
        public bool ScanEnabled { get; set; }
        public IMvxCommand ScanCommand { get; private set; }
        public IMvxCommand<Guid> ExecuteScanCommand { get; set; }
    }

}
