namespace Ixrono.Argus.Models
{
    /// <summary>
    /// A planning time block; only named as a type by the responses that carry it.
    /// </summary>
    public class TimeBlock
    {
    }
}
