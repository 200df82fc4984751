/*
 * Defines a fixed set of Permission instances, each pairing a type with a distinct request code
 * from 10 to 14, and resolves a code back to its instance; their mutable waiting and granted flags
 * live on shared static objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixrono.Argus.App.Plugins
{
    public enum PermissionType
    {
        Storage,
        Location,
        LocationBackground,
        Bluetooth,
        Camera,
        /// <summary>
        /// Write has the same underlying value as Storage, so it is an alias rather than a separate
        /// type.
        /// </summary>
        Write = Storage
    }

    public class Permission
    {
        public static readonly Permission Storage = new Permission(PermissionType.Storage, 10);
        public static readonly Permission Location = new Permission(PermissionType.Location, 11);
        public static readonly Permission LocationBackground = new Permission(PermissionType.LocationBackground, 12);
        public static readonly Permission Bluetooth = new Permission(PermissionType.Bluetooth, 13);
        public static readonly Permission Camera = new Permission(PermissionType.Camera, 14);

        /// <summary>
        /// Static fields initialize in textual order, so this list must stay below the five
        /// instances; moved above them, it would hold nulls.
        /// </summary>
        private static readonly List<Permission> List = new List<Permission>
        {
            Storage,
            Location,
            LocationBackground,
            Bluetooth,
            Camera
        };

        public PermissionType Type { get; }
        public int RequestCode { get; }
        public bool IsWaitingOnRequest { get; set; }
        public bool IsGranted { get; set; }

        /// <summary>
        /// Returns null when no instance has the code, for example 15.
        /// </summary>
        public static Permission FromRequestCode(int requestCode)
        {
            return List.FirstOrDefault(x => x.RequestCode == requestCode);
        }

        private Permission(PermissionType type, int requestCode)
        {
            Type = type;
            RequestCode = requestCode;
        }
    }
}
