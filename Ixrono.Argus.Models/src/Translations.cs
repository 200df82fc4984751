/*
 * Maps each string key to a list of key-value pairs.
 */
using System.Collections.Generic;

namespace Ixrono.Argus.Models
{
	public class Translations : Dictionary<string, List<KeyValue>>
	{ }
}
