using System;

namespace Ixrono.Argus.Models
{
    /// <summary>
    /// Object with credentials. This object is used when the interface handles the authentication required to access the API
    /// </summary>
    public class UserWithCredentials : User
    {
        /// <summary>
        /// The password encrypted
        /// </summary>
        public string PasswordEncrypted { get; set; }

        /// <summary>
        /// Signing key.
        /// </summary>
        public string SigningKey { get; set; }
    }
}
