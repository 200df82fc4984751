/*
 * Holds an activity's id, a document and cargo view models keyed by Guid.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class ActivityState
    {
        public Guid ActivityId { get; set; }
        public Document Document { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so entries can be added without a null check.
        /// </summary>
        public Dictionary<Guid, CargoViewModel> CargoQuantities { get; set; } =
            new Dictionary<Guid, CargoViewModel>();
    }
}
