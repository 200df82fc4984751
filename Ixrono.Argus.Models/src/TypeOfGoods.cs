namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Goods type codes exchanged with outside systems; only the exact strings match.
    /// </summary>
    public static class TypeOfGoods
    {
        public const string HB = "HB"; // Huis-aan-huis Verkeer = Home delivery
        public const string VS = "VS"; // Verzendingen van Particulieren = Consumer Shipments
        public const string DV = "DV"; // Dienstverkeer = Service traffic
        public const string LG = "LG"; // Luchthavengoederen (stuwgoed)
        public const string BR = "BR"; // Binnenscheepvaartrotterdam (stuwgoed)

        /// <summary>
        /// Valid though undocumented
        /// </summary>
        public const string Intra = "INTRA";
        public const string Inter = "INTER";

        public const string Collection = "COLLECTIE";
        public const string Distribution = "DISTRIBUTIE";
        public const string Other = "OVERIG";
        public const string Cargo = "EMBALLAGE";
        public const string Commercial = "COMMERCIEEL";
        public const string VehicleCarrier = "AUTO+CHAUFFEUR";
    }
}
