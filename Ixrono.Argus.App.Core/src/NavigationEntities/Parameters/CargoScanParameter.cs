/*
 * Mutable data holder for one cargo line's scan state: its planned, initial and current
 * quantities, the value it should be scanned against, the codes scanned so far, and flags for
 * mandatory scanning, manual entry, showing the scan value and label scanning.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.App.Core.NavigationEntities.Parameters
{
    public class CargoScanParameter
    {
        public Guid Id { get; set; }

        public int? Quantity { get; set; }

        public int? InitialQuantity { get; set; }

        public bool IsScanned { get; set; }

        public string ScanValue { get; set; }

        public int PlannedQuantity { get; set; }

        public string Reference { get; set; }

        /// <summary>
        /// True for any non-empty ScanValue, even whitespace-only; null or "" means there is
        /// nothing to scan against.
        /// </summary>
        public bool CanScan => !string.IsNullOrEmpty(ScanValue);

        public bool ScanMandatory { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Initialised to an empty list, so it is non-null unless a caller assigns null.
        /// </summary>
        public List<string> ScannedList { get; set; } = new List<string>();

        public bool IsManualEntry { get; set; }

        public bool ShowScanValue { get; set; }

        public bool LabelScanningEnabled { get; set; }
    }
}
