namespace daldeZa.Auth.Security
{
    /// <summary>
    /// The secret pair that tokens are encrypted with, and the marker that tells which kind of
    /// token they are.
    /// </summary>
    public sealed class AccessTokenCredentials
    {
        public AccessTokenCredentials(string password, string salt, string tokenMarker)
        {
            Password = password;
            Salt = salt;
            TokenMarker = tokenMarker;
        }

        public string Password { get; }

        public string Salt { get; }

        public string TokenMarker { get; }
    }
}
