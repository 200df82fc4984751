namespace Ixrono.Argus.Models
{
    /// <summary>
    /// The user's identity as other objects show it; its Id comes from BaseModel.
    /// </summary>
    public class ReadOnlyUser : BaseModel
    {
        public string Username { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// First and last name joined by a space; empty when neither is known.
        /// </summary>
        public string FullName => $"{FirstName} {LastName}".Trim();

        /// <summary>
        /// An inactive user is blocked for API usage.
        /// </summary>
        public bool Active { get; set; }
    }
}
