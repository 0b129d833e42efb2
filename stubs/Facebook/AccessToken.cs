// Stand-in for the Facebook Unity SDK (sign-in and social service): not the real SDK. The access
// token of the one local user that FB's log-in grants.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        /// <summary>The token in force, or null when nobody is logged in.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public AccessToken(string tokenString, string userId, DateTime expirationTime, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            ExpirationTime = expirationTime;
            // Kept as a List<string>, so callers may cast Permissions to it.
            Permissions = new List<string>(permissions ?? new string[0]);
        }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public DateTime ExpirationTime { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }
}
