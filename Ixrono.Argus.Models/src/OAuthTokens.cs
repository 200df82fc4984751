/*
 * Holds an access token, its refresh token and the time when access expires.
 */
using System;

namespace Ixrono.Argus.Models
{
	public class OAuthTokens
	{
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
		public DateTime ExpirationDate { get; set; }
	}
}
