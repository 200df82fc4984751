/*
 * Message type strings; Cancelled and Mutated have the same values as in Constants.
 */
namespace Ixrono.Argus.Models
{
    public static class Messages
    {
        public const string Cancelled = "Cancelled";
        public const string Mutated = "Mutated";

        public const string TourCancelled = "TourCancelled";
        public const string TourMutated = "TourMutated";
    }
}
