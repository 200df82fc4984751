/*
 * Integer value paired with a display name; the constructor takes the value first.
 */
namespace Ixrono.Argus.Models
{
    public class EnumValue
    {
        public EnumValue(int value, string name)
        {
            Name = name;
            Value = value;
        }
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
