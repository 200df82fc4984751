/*
 * Origin of an audit entry; Unknown is 0, the default value.
 */
namespace Ixrono.Argus.Models.Enums
{
    public enum AuditLogSource
    {
        Unknown,
        Cms,
        App,
        External,
        System
    }
}
