/*
 * File content as Base64 text, with its extension and file name.
 */
namespace Ixrono.Argus.Models
{
    public class Document
    {
        public string Base64 { get; set; }
        public string Extension { get; set; }
        public string FileName { get; set; }
    }
}
