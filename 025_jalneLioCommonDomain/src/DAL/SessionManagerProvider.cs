/*
 * Looks up session managers by SessionType in the dictionary passed to the constructor. Plain
 * accessors index the dictionary directly and throw KeyNotFoundException when the type is missing.
 * The OrDefault accessors fall back to Default, which must itself be present or they throw as
 * well. Default and ReadOnly have no fallback form.
 */
using System.Collections.Generic;
using jalneLio.Common.Enums;

namespace jalneLio.Common.Domain.DAL
{
    public class SessionManagerProvider
    {
        public SessionManagerProvider(IReadOnlyDictionary<SessionType, ISessionManager> sessionManagers)
        {
            this.sessionManagers = sessionManagers;
        }

        public ISessionManager GetByType(SessionType sessionType)
        {
            // Throws KeyNotFoundException when the type is not in the dictionary.
            return sessionManagers[sessionType];
        }

        public ISessionManager Default => sessionManagers[SessionType.Default];
        public ISessionManager Long => sessionManagers[SessionType.Long];
        public ISessionManager LongOrDefault => TryGetRequestedManagerOrDefault(SessionType.Long);
        public ISessionManager Short => sessionManagers[SessionType.Short];
        public ISessionManager ShortOrDefault => TryGetRequestedManagerOrDefault(SessionType.Short);
        public ISessionManager HalfTime => sessionManagers[SessionType.HalfTime];
        public ISessionManager HalfTimeOrDefault => TryGetRequestedManagerOrDefault(SessionType.HalfTime);
        public ISessionManager Reports => sessionManagers[SessionType.Reports];
        public ISessionManager ReportsOrDefault => TryGetRequestedManagerOrDefault(SessionType.Reports);
        /// <summary>
        /// There is no OrDefault form for ReadOnly, so a missing entry always throws here.
        /// </summary>
        public ISessionManager ReadOnly => sessionManagers[SessionType.ReadOnly];

        private ISessionManager TryGetRequestedManagerOrDefault(SessionType sessionType)
        {
            // For example, with only Default and Long registered, ShortOrDefault returns Default
            // while Short throws.
            return !sessionManagers.TryGetValue(sessionType, out var manager) ? Default : manager;
        }

        private readonly IReadOnlyDictionary<SessionType, ISessionManager> sessionManagers;
    }
}
