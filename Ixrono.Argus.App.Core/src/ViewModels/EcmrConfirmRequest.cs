/*
 * Carries what the eCMR activity screen collected to the confirm screen as its navigation
 * parameter. ConfirmDeparture fills it, and EcmrTemplateId stays null when the control tower has
 * no template.
 */
using System;
using System.Collections.Generic;
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.App.Core.Models;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class EcmrConfirmRequest
    {
        public Activity Activity { get; set; }
        public List<EcmrLoadCarrierViewModel> LoadCarriers { get; set; }
        public List<EcmrFieldViewModel> EcmrFields { get; set; }
        public Guid? EcmrTemplateId { get; set; }
        public string Remarks { get; set; }
        public ProofOfDeliveryTranslated ProofOfDelivery { get; set; }
        public List<Document> Documents { get; set; }
    }
}
