using System;

namespace Ixrono.Argus.App
{
    /// <summary>
    /// Marks members the linker must keep; the linker matches the attribute by its name, so
    /// this one serves the core (Text) and the Android converters alike.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;
        public bool Conditional;
    }
}
