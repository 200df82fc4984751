namespace Ixrono.Argus.Models.Enums
{
    /// <summary>
    /// Open is 0, so a new activity defaults to Open.
    /// </summary>
    public enum ActivityStatus
    {
        Open,
        Arrived,
        Departed,
        Pending
    }
}
