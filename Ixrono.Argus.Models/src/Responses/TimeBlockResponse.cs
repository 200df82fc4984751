/*
 * One list of time blocks with a separate total count.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    public class TimeBlockResponse
    {
        public List<TimeBlock> TimeBlocks { get; set; }
        public int TotalCount { get; set; }
    }
}
