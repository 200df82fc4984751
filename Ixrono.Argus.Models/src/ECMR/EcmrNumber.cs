/*
 * Extends EcmrObject with a single Number string, keeping its inherited fields.
 */
namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrNumber : EcmrObject
    {
        public string Number { get; set; }
    }
}
