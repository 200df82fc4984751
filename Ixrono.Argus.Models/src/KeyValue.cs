/*
 * Holds a plain pair of strings; neither is validated, so either may be null.
 */
namespace Ixrono.Argus.Models
{
	public class KeyValue
	{
		public string Key { get; set; }
		public string Value { get; set; }
	}
}
