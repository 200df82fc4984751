/*
 * Defines one configurable input field for a control tower: key, view, field type, default value,
 * label, hint, and whether it is required.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class DynamicField
    {
        public Guid ControlTowerId { get; set; }
        public string Key { get; set; }
        public string View { get; set; }
        public string FieldType { get; set; }
        public string DefaultValue { get; set; }
        public string Label { get; set; }
        public string Hint { get; set; }
        public bool Required { get; set; }
    }
}
