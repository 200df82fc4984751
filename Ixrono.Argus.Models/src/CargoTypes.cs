/*
 * Defines a string code for each cargo type as a constant and collects all nineteen of them in the
 * list All, with Other first. The string values, not the constant names, are what get compared and
 * exchanged.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Cargo type codes as exchanged with other systems. The codes are stored values, so they must
    /// not be renamed.
    /// </summary>
    public static class CargoTypes
    {
        /// <summary>
        /// The constant name and its stored value need not match (RollCage maps to a differently
        /// spelled code), so code should compare values, never names.
        /// </summary>
        public const string Rolly = "ROLLY";
        public const string Dolly = "DOLLY";
        public const string RollCage = "ROLCONTAINER";
        public const string MilkCrate = "MELKRIC";
        public const string Pallets80X120 = "PALLETS_80_120";
        public const string Pallets100X120 = "PALLETS_100_120";
        public const string Casks = "FUSTEN";
        public const string Minitainer = "MINITAINER";
        public const string Other = "OVERIG";
        /// <summary>
        /// Full and empty are separate codes, so the load state is part of the cargo type itself.
        /// </summary>
        public const string EuroPalletFull = "EURO_PALLET_VOL";
        public const string BlockPalletFull = "BLOK_PALLET_VOL";
        /// <summary>
        /// The Rc codes pair low or high with full or empty, which gives four codes.
        /// </summary>
        public const string RcLowFull = "RC_LAAG_VOL";
        public const string RcLowEmpty = "RC_LAAG_LEEG";
        public const string RcHighFull = "RC_HOOG_VOL";
        public const string RcHighEmpty = "RC_HOOG_LEEG";
        public const string BucketsCarFull = "BAKKENKAR_VOL";
        public const string BucketsCarEmpty = "BAKKENKAR_LEEG";
        public const string EuroPalletEmpty = "EURO_PALLET_LEEG";
        /// <summary>
        /// A new constant must also be added to All to be selectable. Because these are const,
        /// other assemblies compile the value into their own code and keep the old value until they
        /// are rebuilt.
        /// </summary>
        public const string BlockPalletEmpty = "BLOK_PALLET_LEEG";

        /// <summary>
        /// Selectable cargo types.
        /// </summary>
        public static readonly List<string> All = new List<string>()
        {
            Other,
            BlockPalletEmpty,
            BlockPalletFull,
            BucketsCarFull,
            BucketsCarEmpty,
            Casks,
            Dolly,
            EuroPalletEmpty,
            EuroPalletFull,
            MilkCrate,
            Minitainer,
            Pallets80X120,
            Pallets100X120,
            RcHighEmpty,
            RcHighFull,
            RcLowEmpty,
            RcLowFull,
            RollCage,
            Rolly
        };
    }
}
