/*
 * Shared string constants; Loading and Unloading are mixed-case, unlike the uppercase codes in
 * ActivityTypes.
 */
namespace Ixrono.Argus.Models
{
    public static class Constants
    {
        public const string Loading = "Laden";
        public const string Unloading = "Lossen";
        public const string Cancelled = "Cancelled";
        public const string Mutated = "Mutated";
        public const string UserChanged = "UserChanged";
    }
}
