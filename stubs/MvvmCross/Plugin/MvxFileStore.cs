// Stands in for MvvmCross's file plugin (MvvmCross.Plugin.File), which is not served here: a folder on disk.
using System;
using System.IO;

namespace MvvmCross.Plugin.File
{
    public interface IMvxFileStore
    {
        bool TryReadTextFile(string path, out string contents);
        void WriteFile(string path, string contents);
        bool Exists(string path);
        void EnsureFolderExists(string folderPath);
        void DeleteFile(string path);
    }

    /// <summary>
    /// Paths are relative to <see cref="RootFolder"/>; the root is the host's choice (the app's private
    /// storage on a device), a new folder under the temp path for each process unless the host sets one.
    /// </summary>
    public class MvxFileStore : IMvxFileStore
    {
        /// <summary>Root used by stores created without one; the host sets it before the setup runs.</summary>
        public static string DefaultRootFolder { get; set; } = Path.Combine(Path.GetTempPath(), "MvxFileStore-" + Guid.NewGuid().ToString("N"));

        public MvxFileStore()
            : this(DefaultRootFolder)
        {
        }

        public MvxFileStore(string rootFolder)
        {
            RootFolder = rootFolder;
        }

        public string RootFolder { get; }

        public string NativePath(string path) => Path.Combine(RootFolder, path ?? string.Empty);

        public bool TryReadTextFile(string path, out string contents)
        {
            contents = null;
            var fullPath = NativePath(path);
            if (!System.IO.File.Exists(fullPath))
                return false;
            contents = System.IO.File.ReadAllText(fullPath);
            return true;
        }

        public void WriteFile(string path, string contents)
        {
            var fullPath = NativePath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
            System.IO.File.WriteAllText(fullPath, contents ?? string.Empty);
        }

        public bool Exists(string path) => System.IO.File.Exists(NativePath(path));

        public void EnsureFolderExists(string folderPath) => Directory.CreateDirectory(NativePath(folderPath));

        public void DeleteFile(string path)
        {
            var fullPath = NativePath(path);
            if (System.IO.File.Exists(fullPath))
                System.IO.File.Delete(fullPath);
        }
    }
}
