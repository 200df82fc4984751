/*
 * Holds login credentials plus an optional environment, and builds a cache key from them.
 */
namespace Ixrono.Argus.Models.Authentication
{
    public class Identity
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string Environment { get; set; }

        public Identity(string username, string password, string environment = null)
        {
            Username = username;
            Password = password;
            Environment = environment;
        }

        public Identity()
        {

        }

        /// <summary>
        /// Builds Environment_serviceKey:Username; e.g. environment "test", key "auth" and user
        /// "ann" give "test_auth:ann", while a null Environment concatenates as empty and gives
        /// "_auth:ann".
        /// </summary>
        public string ToCacheKey(string serviceKey)
        {
            return Environment + "_" + serviceKey + ":" + Username;
        }
    }
}
