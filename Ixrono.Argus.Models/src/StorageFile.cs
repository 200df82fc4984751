using System;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// File related to a document against a carrier.
    /// v2
    /// </summary>
    public abstract class StorageFileBase
	{
		/// <summary>
		/// Original filename of the file.
		/// </summary>
		public string FileName { get; set; }

		/// <summary>
		/// Group of the file (eg Invoice)
		/// </summary>
		public string Group { get; set; }

        /// <summary>
        /// Expiration date of the file: only valid with the POST storagetoken request.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }
    }

    /// <summary>
    /// File related with a specific url
    /// </summary>
    public class StorageFile : StorageFileBase
	{
		/// <summary>
		/// The file relative url for downloading the file or uploading a new file.
		/// </summary>
		public string Url { get; set; }
	}

    /// <summary>
    /// File related with a specific url
    /// </summary>
    public class StorageFileRelative : StorageFileBase
    {
        /// <summary>
        /// The file relative url for downloading the file or uploading a new file.
        /// </summary>
        public string RelativeUrl { get; set; }
    }

}
