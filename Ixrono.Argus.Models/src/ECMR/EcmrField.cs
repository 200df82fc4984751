/*
 * A single named field with its value, both held as strings.
 */
namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrField
    {
        public string FieldName { get; set; }
        public string Value { get; set; }
    }
}
