/*
 * Names a source and a target plus an options string.
 */
namespace Ixrono.Argus.Models.Requests
{
    public class CopyCarrierRequest
    {
        public string Source { get; set; }
        public string Target { get; set; }
        public string Options { get; set; }
    }
}
