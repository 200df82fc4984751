/*
 * Describes a file-system entry, either a directory or a file, with its size, name, and creation
 * and modification times.
 */
using System;

namespace Ixrono.Argus.Models
{
    public class App2TrackFile
    {
        public EnFileType FileType { get; set; }
        public long FileSize { get; set; }
        public string Name { get; set; }
        public DateTime DateCreated { get; set; }
        public DateTime DateModified { get; set; }
        public enum EnFileType
        {
            Directory,
            File,
        }
    }
}
