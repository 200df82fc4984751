/*
 * User messages list with a separate total count.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class UserMessagesResponse
    {
        public List<UserMessage> Messages { get; set; }
        public int TotalCount { get; set; }
    }
}
