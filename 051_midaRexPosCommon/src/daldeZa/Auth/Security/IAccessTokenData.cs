using System;

namespace daldeZa.Auth.Security
{
    /// <summary>
    /// What an access token is issued for: the user and how long the token stays valid.
    /// </summary>
    public interface IAccessTokenData
    {
        string UserName { get; }

        DateTime ValidTillUtc { get; }
    }
}
