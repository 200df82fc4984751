/*
 * Connection record for one control tower, holding its credentials, definition and OAuth tokens.
 * Loading and saving tokens are handed to two callbacks passed to the second constructor. The
 * model itself does no token storage.
 */
using System;
using Newtonsoft.Json;
using Ixrono.Argus.Models.Enums;

namespace Ixrono.Argus.Models
{
    public class ControlTower
    {
        private readonly Func<ControlTower, OAuthTokens> _getTokens;
        private readonly Action<ControlTower, OAuthTokens> _saveTokens;

        /// <summary>
        /// Leaves both callbacks null, so calling GetTokens or SaveTokens on an instance built this
        /// way throws NullReferenceException.
        /// </summary>
        public ControlTower()
        {
        }

        public ControlTower(Func<ControlTower, OAuthTokens> getTokens, Action<ControlTower, OAuthTokens> saveTokens)
        {
            _getTokens = getTokens;
            _saveTokens = saveTokens;
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string UniqueId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public DateTime LastModified { get; set; }

        public bool CanActivateEcmrProcess { get; set; }
        public string Subcontractor { get; set; }
        public string CarrierId { get; set; }
        public ControlTowerDefinition Definition { get; set; }
        public OAuthTokens Tokens { get; set; }

        /// <summary>
        /// Passes this instance to the getter callback and returns its result; the Tokens property
        /// is neither read nor updated.
        /// </summary>
        public OAuthTokens GetTokens()
        {
            return _getTokens(this);
        }

        /// <summary>
        /// Hands this instance and the tokens to the save callback; the Tokens property is not
        /// changed here.
        /// </summary>
        public void SaveTokens(OAuthTokens tokens)
        {
            _saveTokens(this, tokens);
        }
    }
}
