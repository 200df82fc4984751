/*
 * Common paging, search and sort fields; Skip and Take are 0 when unset.
 */
namespace Ixrono.Argus.Models.Requests
{
    public class FilteredResourcesRequest
    {
        public int Skip { get; set; }
        public int Take { get; set; }
        public string SearchText { get; set; }
        public string SortOn { get; set; }
        public bool SortDescending { get; set; }
    }
}
