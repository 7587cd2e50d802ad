namespace daldeZa.Auth.Security
{
    /// <summary>
    /// Issues access tokens and checks the ones callers send back.
    /// </summary>
    public interface IAccessTokenService<in TData, out TToken>
    {
        string Encrypt(TData data);

        /// <summary>
        /// Returns null for a token that cannot be decrypted, was not issued with these
        /// credentials or has expired.
        /// </summary>
        TToken DecryptAndCheck(string token);
    }
}
