namespace daldeZa.Auth.Security
{
    public interface IAccessTokenCredentialsProvider
    {
        /// <summary>
        /// Read-only here; this interface gives no way to replace the credentials.
        /// </summary>
        AccessTokenCredentials Credentials { get; }
    }
}
