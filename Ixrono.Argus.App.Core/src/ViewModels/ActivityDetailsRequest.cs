/*
 * Carries an activity and the one before it, plus a parent view model that JSON serialization
 * skips.
 */
using Newtonsoft.Json;
using Ixrono.Argus.Models;

namespace Ixrono.Argus.App.Core.ViewModels
{
    public class ActivityDetailsRequest
    {
        public Activity Activity { get; set; }
        public Activity PreviousActivity { get; set; }

        [JsonIgnore]
        public TourDetailsViewModel ParentViewModel { get; set; }
    }
}
