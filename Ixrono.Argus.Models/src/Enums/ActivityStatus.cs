/*
 * Only Open, Arrived, Departed and Pending have distinct values; every later member is an alias,
 * e.g. Done equals Departed, so the two compare equal.
 */
namespace Ixrono.Argus.Models.Enums
{
    public enum ActivityStatus
    {
        Open,
        Arrived,
        Departed,
        Pending,
        ARRIVED = Arrived,
        DEPARTED = Departed,
        Departured = Departed,
        Accepted = Arrived,
        Unaccepted = Open,
        Busy = Arrived,
        Done = Departed,
        Finished = Departed
    }
}
