/*
 * Traffic information categories; Unknown is 0, so it is the default value.
 */
namespace Ixrono.Argus.Models
{
    public enum TrafficInfoType
    {
        Unknown,
        Bridge,
        Incident,
        Roadwork,
        LaneInfo,
        Accident,
        IncidentAccident,
        IncidentCurrentCondition,
        Obstruction,
        RoadHazard
    }
}
