/*
 * Named string constants for keys. Most values come from nameof, so each one equals its
 * identifier.
 */
namespace Ixrono.Argus.App.Core.Services.Rest
{
    public static class Constraints
    {
        /// <summary>
        /// VehicleCode and Username use literals equal to their names. Renaming one of these keeps
        /// its value, but renaming a nameof constant changes the value.
        /// </summary>
        public const string VehicleCode = "VehicleCode";
        public const string Username = "Username";
        public const string CarrierId = nameof(CarrierId);
        public const string UserId = nameof(UserId);
        public const string VehicleId = nameof(VehicleId);
        public const string Id = nameof(Id);
        public const string Timestamp = nameof(Timestamp);
        public const string ShipmentId = nameof(ShipmentId);

        /// <summary>
        /// These are const, so their values are compiled into every assembly that references them,
        /// and those assemblies must be rebuilt after a value changes.
        /// </summary>
        public const string Password = nameof(Password);
        public const string DeviceId = nameof(DeviceId);
        public const string OsVersion = nameof(OsVersion);
        public const string AppVersion = nameof(AppVersion);

        public const string ShipmentReference = nameof(ShipmentReference);
        public const string ShipmentType = nameof(ShipmentType);
        
        public const string LocationId = nameof(LocationId);

        public const string ControlTowerId = nameof(ControlTowerId);
        
        public const string TourId = nameof(TourId);

        public const string ScanCode = nameof(ScanCode);
    }
}
