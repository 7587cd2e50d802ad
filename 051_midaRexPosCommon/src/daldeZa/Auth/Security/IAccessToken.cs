using System;

namespace daldeZa.Auth.Security
{
    /// <summary>
    /// An access token that was decrypted and checked.
    /// </summary>
    public interface IAccessToken
    {
        string UserName { get; }

        DateTime ValidTillUtc { get; }
    }
}
