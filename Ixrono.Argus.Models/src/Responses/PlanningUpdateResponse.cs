/*
 * Combines per control tower update results into a tour total and one error string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.Models.Responses
{
    public class PlanningUpdateResponse
    {
        [JsonProperty]
        public int ToursUpdated => Details.Sum(x => x.ToursUpdated);

        [JsonProperty]
        public bool HasErrors => !string.IsNullOrEmpty(ErrorMessage);

        private string _errorMessage = null;
        public string ErrorMessage
        {
            // An explicitly set message wins; otherwise failing details are joined as "Name:
            // message", e.g. "A: x, B: y". If none failed the result is empty, so HasErrors is
            // false.
            get => _errorMessage ?? string.Join(", ", Details.Where(x => x.HasError).Select(x => x.ControlTowerName + ": " + x.ErrorMessage));
            set => _errorMessage = value;
        }

        public List<PlanningUpdateDetails> Details { get; set; } = new List<PlanningUpdateDetails>();
    }

    public class PlanningUpdateDetails
    {
        public string ControlTowerName { get; set; }
        public int ToursUpdated { get; set; }
        public bool HasError { get; set; }
        public string ErrorMessage { get; set; }
    }
}
