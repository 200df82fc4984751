/*
 * Names cargo fields; Temperature is the only member, so it has value zero.
 */
namespace Ixrono.Argus.App.Core.Enums
{
    public enum CargoFieldEnum
    {
        Temperature,
    }
}
