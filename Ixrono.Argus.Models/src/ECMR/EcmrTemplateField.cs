/*
 * Defines one template field; Value, MinValue and MaxValue are stored as strings, so any numeric
 * range check must parse them first.
 */
namespace Ixrono.Argus.Models.ECMR
{
    public class EcmrTemplateField
    {
        public string FieldName { get; set; }
        public string Label { get; set; }
        public string Type { get; set; }
        public string Unit { get; set; }
        public string Value { get; set; }
        public string MinValue { get; set; }
        public string MaxValue { get; set; }
        public bool Required { get; set; }
    }
}
