/*
 * Carries only a list of Guid ids.
 */
using System;
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Requests
{
    public class UserMessageRequest
    {
        public List<Guid> Ids { get; set; }
    }
}
