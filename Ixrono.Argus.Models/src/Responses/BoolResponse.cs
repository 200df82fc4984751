/*
 * Wraps a single bool; the parameterless constructor leaves it false.
 */
namespace Ixrono.Argus.Models.Responses
{
    public class BoolResponse
    {
        public BoolResponse() { }

        public BoolResponse(bool value)
        {
            Value = value;
        }

        public bool Value { get; set; }
    }
}
