/*
 * Holds only a list of role names.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class WhoAmIResponse
    {
        public List<string> Roles { get; set; }
    }
}
