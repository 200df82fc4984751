using System;
using Newtonsoft.Json;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Driver's Performance Scores
    /// </summary>
    public class Score
    {
        /// <summary>
        /// TourId for this complete route
        /// </summary>
        public string TourId { get; set; }

        /// <summary>
        /// 50% for if tour has been accepted (with 0%/50%/100% for first activity start)
        /// </summary>
        public decimal ScoreTourAccepted { get; set; }

        /// <summary>
        /// 20% for arrival at first, and 20% for departure from last activity
        /// </summary>
        public decimal ScoreActivityStartEnd { get; set; }

        /// <summary>
        /// 20% for the accuracy a the cargo delivery
        /// </summary>
        public decimal ScoreCargoQuantity { get; set; }

        /// <summary>
        /// 5% for activity gps accuracy (Red/Orange/Green for on next activity)
        /// </summary>
        public decimal ScoreActivityAccuracy { get; set; }

        /// <summary>
        /// 5% for tour's accuracy (driver on-route with red/orange/green for percentage)
        /// </summary>
        public decimal ScoreTourGPSAccuracy { get; set; }

        /// <summary>
        /// Total of all fields above
        /// BUT Total Tour Score is never higher than 100%!
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public decimal TotalScore => Math.Min(this.ScoreTourAccepted + this.ScoreActivityStartEnd + this.ScoreCargoQuantity + this.ScoreActivityAccuracy + this.ScoreTourGPSAccuracy, 100);
    }
}
