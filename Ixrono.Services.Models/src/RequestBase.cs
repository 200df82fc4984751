/*
 * A base type for requests, holding a Guid identifier that stays Guid.Empty until it is set.
 */
using System;

namespace Ixrono.Services.Models
{
    public class RequestBase
    {
        public Guid RequestId { get; set; }

        public RequestBase()
        {
        }
    }
}
