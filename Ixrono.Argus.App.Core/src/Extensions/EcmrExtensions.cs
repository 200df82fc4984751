/*
 * Maps eCMR field view models into EcmrField results, taking each view model's Label as FieldName
 * and copying its Value.
 */
using Ixrono.Argus.App.Core.ChildViewModels;
using Ixrono.Argus.Models.ECMR;
using System.Collections.Generic;
using System.Linq;


namespace Ixrono.Argus.App.Core.Extensions
{
    public static class EcmrExtensions
    {
        public static List<EcmrField> ConvertToResults(this List<EcmrFieldViewModel> ecmrFields) => ecmrFields.Select(x => new EcmrField()
        {
            FieldName = x.Label,
            Value = x.Value
        }).ToList();
    }
}
