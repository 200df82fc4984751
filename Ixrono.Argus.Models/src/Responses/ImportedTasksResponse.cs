using System.Collections.Generic;

namespace Ixrono.Argus.Models.Responses
{
    /// <summary>
    /// One page of imported tasks with the unpaged total.
    /// </summary>
    public class ImportedTasksResponse
    {
        public List<ImportedTask> ImportedTasks { get; set; }
        public int TotalCount { get; set; }
    }
}
