/*
 * Defines two role name strings as constants.
 */
namespace Ixrono.Argus.Models.Authentication
{
    public static class RoleConstants
    {
        public const string Admin = "Admin";
        public const string ApiUser = "ApiUser";
    }
}
