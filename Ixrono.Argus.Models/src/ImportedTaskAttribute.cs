/*
 * Name and value string pair attached to an imported task.
 */
namespace Ixrono.Argus.Models
{
    public class ImportedTaskAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
