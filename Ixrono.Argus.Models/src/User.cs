namespace Ixrono.Argus.Models
{
    /// <summary>
    /// User object that is part of several other objects like Tours, Activities, UserMessages and the Audit Service.
    /// </summary>
    public class User : ReadOnlyUser
    {
        /// <summary>
        /// Blocked indicates if this user is blocked for API usage.
        /// </summary>
		public bool Blocked { get { return !this.Active; } }

        /// <summary>
        /// Indicates if this is a system administrator - this kind of user cannot login to the interface
        /// </summary>
        public bool Admin { get; set; }

        /// <summary>
        /// Indicates if this user is configured for API if its marked with true. Otherwise it is a driver or manager
        /// </summary>
        public bool ApiUser { get; set; }
	}
}
