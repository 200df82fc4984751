/*
 * Declares uppercase string codes for activity kinds as compile-time constants, so every caller
 * shares one spelling of each code instead of repeating the literals.
 */
namespace Ixrono.Argus.Models
{
    public static class ActivityTypes
    {
        public const string Load = "LADEN";
        public const string Unload = "LOSSEN";
        public const string Wait = "WACHTEN";
        public const string Pause = "PAUZE";
        public const string Refuelling = "TANKEN";
        public const string Wash = "WASSEN";
        public const string Drive = "RIJDEN";
        public const string TrafficJam = "FILE";
        public const string Link = "KOPPELEN";
        public const string Ferry = "VEERBOOT";
    }
}
