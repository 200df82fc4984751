/*
 * Describes a user by username, full name and a list of role names.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Authentication
{
    public class UserInfo
    {
        public string Username { get; set; }
        public string FullName { get; set; }
        public List<string> Roles { get; set; }
    }
}
