/*
 * Five update kinds 0 to 4; three later names alias Departure, Arrival, Gps.
 */
namespace Ixrono.Argus.Models.Enums
{
  public enum TourUpdateType
  {
    Gps,
    Arrival,
    Departure,
    Finished,
    Accepted,
    DepartureUpdate = Departure,
    ArrivalUpdate = Arrival,
    CurrentLocation = Gps,
  }
}
