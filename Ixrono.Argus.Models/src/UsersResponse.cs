/*
 * List of users with a separate total count.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
    public class UsersResponse
    {
        public List<User> Users { get; set; }
        public int TotalCount { get; set; }
    }
}
