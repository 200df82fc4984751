/*
 * Holds a Guid identifier together with the list of code strings scanned for it.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.App.Core.NavigationEntities.Parameters
{
    public class CargoLabelScanParameter
    {
        public Guid Id { get; set; }

        public List<string> ScannedCodes { get; set; }
    }
}
