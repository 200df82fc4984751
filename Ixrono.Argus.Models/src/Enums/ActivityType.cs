namespace Ixrono.Argus.Models.Enums
{
    /// <summary>
    /// Unknown is 0 and is the default.
    /// </summary>
    public enum ActivityType
    {
        Unknown,
        Load,
        Unload,
        Drive,
        LoadUnload, // Used for an activity with an UNKNOWN to LOADUNLOAD transition
        Realisation,
        DRIVING = Drive
    }
}
