using System;
using jalneLio.Common;

namespace daldeZa.Auth.Security
{
    public abstract class BaseAccessTokenService
    {
        /// <summary>
        /// Data of a token for the user at the terminal, valid for the given time from now.
        /// </summary>
        public static IAccessTokenData GetAccessTokenData(string userName, TimeSpan lifetime, string terminalId)
        {
            return new TerminalAccessToken
            {
                UserName = userName,
                TerminalId = terminalId,
                ValidTillUtc = SystemTime.UtcNow + lifetime,
            };
        }
    }
}
