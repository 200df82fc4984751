/*
 * Plain settings bag for the app: an install link, a traffic-info switch and interval,
 * walking-speed detection values, a nearby-activity distance and a message pull delay.
 */
namespace Ixrono.Argus.Models
{
    public class AppConfiguration
    {
        public string SygicTruckInstallUrl { get; set; }
        public bool TrafficInfoEnabled { get; set; }
        public int TrafficInfoIntervalInSecs { get; set; }
        public int MaximumWalkingSpeed { get; set; }
        public int TimeDelayInSecondsBeforeWalkingRecognition { get; set; }
        public double DistanceForNearbyActivities { get; set; }
        public int UserMessagePullDelayInSeconds { get; set; }
    }
}
