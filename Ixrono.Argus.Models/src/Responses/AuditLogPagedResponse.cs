/*
 * One page of audit logs with a separate total count.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class AuditLogPagedResponse
    {
        public List<AuditLog> Logs { get; set; }
        public int TotalCount { get; set; }
    }
}
