namespace Ixrono.Services.Models
{
    /// <summary>
    /// An address as imported; only named as a type by the imported task that keeps it.
    /// </summary>
    public class Address
    {
    }
}
