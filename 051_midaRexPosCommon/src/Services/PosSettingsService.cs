/*
 * Keeps the POS connection settings from the front end in one PosSettings row and reports what an
 * update did as combined status flags. The incoming values are compared with the stored row. A
 * login that differs throws, a changed host returns HostOrLoginChanged, and a fully equal set
 * whose MQ credentials are already marked as front-supplied returns NoChange. Otherwise the
 * differing fields are copied, and the row is added or updated and then flushed. The RabbitMQ
 * protocol and port pass through ResolveMqAddress, which can fill in configured defaults. The
 * service also stores the MQ public key, decides whether a reset without backup is allowed, and
 * clears orders.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Converters;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using Loyalty.Brand.Resources;
using NHibernate;
using System;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Сервис для управления настройками POS.
    /// </summary>
    public class PosSettingsService : IPosSettingsService
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(PosSettingsService));

        private readonly ISessionManager sessionManager;
        private readonly IOfflineStatusChecker offlineStatusChecker;
        /// <summary>
        /// Upper limit on the time since the last exchange for CanResetWithoutBackup to allow a
        /// reset.
        /// </summary>
        private readonly TimeSpan maxSyncAgeForResetWithoutBackup;
        /// <summary>
        /// Used by ResolveMqAddress only when the stored credentials source is not None, the
        /// incoming MQ host is non-blank and the incoming protocol is blank.
        /// </summary>
        private readonly string defaultMqProtocol;
        /// <summary>
        /// Used by ResolveMqAddress on the same conditions as the protocol default, when the
        /// incoming port is null.
        /// </summary>
        private readonly int defaultMqPort;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PosSettingsService"/> с указанными параметрами.
        /// </summary>
        /// <param name="sessionManager">Менеджер сессий для работы с базой данных.</param>
        /// <param name="offlineStatusChecker">Проверщик статуса оффлайн.</param>
        /// <param name="maxSyncAgeForResetWithoutBackup">Максимальное время с последней синхронизации для сброса настроек без резервного копирования.</param>
        /// <param name="defaultMqProtocol">Протокол по умолчанию для соединения с MQ.</param>
        /// <param name="defaultMqPort">Порт по умолчанию для соединения с MQ.</param>
        public PosSettingsService(
            ISessionManager sessionManager,
            IOfflineStatusChecker offlineStatusChecker,
            TimeSpan maxSyncAgeForResetWithoutBackup,
            string defaultMqProtocol,
            int defaultMqPort)
        {
            this.sessionManager = sessionManager;
            this.offlineStatusChecker = offlineStatusChecker;
            this.maxSyncAgeForResetWithoutBackup = maxSyncAgeForResetWithoutBackup;
            this.defaultMqProtocol = defaultMqProtocol;
            this.defaultMqPort = defaultMqPort;
        }

        /// <summary>
        /// Обновляет настройки POS.
        /// </summary>
        /// <param name="settings">Новые настройки.</param>
        /// <returns>Статус обновления настроек.</returns>
        public UpdateSettingsStatus UpdateSettings(QuarimexPosSettings settings)
        {
            // Complete is reached only when UpdateSettingsInternal returns, including its early
            // NoChange and HostOrLoginChanged returns. An exception skips Complete, and the scope
            // is disposed without it.
            return this.sessionManager.CallTransacted(session =>
            {
                using (var scope = new PosSettingsDatabaseWaitScope(session))
                {
                    var result = UpdateSettingsInternal(session, settings);
                    scope.Complete();
                    return result;
                }
            });
        }

        /// <summary>
        /// Обновляет публичный ключ для сообщений MQ от основной системы к POS.
        /// </summary>
        /// <param name="publicKey">Новый публичный ключ.</param>
        public void UpdateMainToPosRmqMessagePublicKey(string publicKey)
        {
            this.sessionManager.RunTransacted(session =>
            {
                // Without a settings row the key is not stored anywhere, and only a debug message
                // records this.
                var settings = session.TryGetSingleton<PosSettings>();
                if (settings == null)
                {
                    Log.Debug("PosSettings are not defined. MainToPosRmqMessagePublicKey was not saved.");
                    return;
                }

                // The comparison is ordinal, so a key that differs only in letter case is still
                // written. An identical key causes no update.
                if (!string.Equals(settings.MainToPosRmqMessagePublicKey, publicKey, StringComparison.Ordinal))
                {
                    settings.MainToPosRmqMessagePublicKey = publicKey;
                    Repositories.PosSettings.Update(session, settings);
                    Log.Debug("MainToPosRmqMessagePublicKey is changed.");
                }
            });
        }

        /// <summary>
        /// Проверяет, можно ли удалить базу данных без резервного копирования.
        /// </summary>
        /// <returns>Возвращает true, если можно удалить без резервного копирования; в противном случае - false.</returns>
        public bool CanResetWithoutBackup()
        {
            return this.sessionManager.CallTransacted(session =>
            {
                // The last exchange date comes from the offline status. If no exchange is
                // recorded, the reset is allowed.
                var lastApplyDropTime = this.offlineStatusChecker.GetOfflineStatus(session).LastExchangeDate;
                if (lastApplyDropTime.HasValue)
                {
                    // Uses local time. Example: with a one-hour limit, an exchange 30 minutes ago
                    // gives true and an exchange two hours ago gives false.
                    return DateTime.Now - lastApplyDropTime.Value < this.maxSyncAgeForResetWithoutBackup;
                }
                return true;
            });
        }

        /// <summary>
        /// Очищает заказы.
        /// </summary>
        public void CleanOrders()
        {
            // Calls the repository directly, without opening a session or transaction in this
            // service.
            Repositories.Order.Clean();
        }

        /// <summary>
        /// Внутренний метод для обновления настроек POS.
        /// </summary>
        /// <param name="session">Сессия базы данных.</param>
        /// <param name="settings">Новые настройки.</param>
        /// <returns>Статус обновления настроек.</returns>
        private UpdateSettingsStatus UpdateSettingsInternal(ISession session, QuarimexPosSettings settings)
        {
            // A null result means no settings row exists yet.
            var existingSettings = PosSettingsDatabaseWaitScope.ReadSettings(session);

            var isBlank = existingSettings == null;
            // isChanged is true only when a stored row existed. It enables the MQ comparison and
            // the copying of the MQ fields.
            var isChanged = !isBlank;
            var resultStatus = UpdateSettingsStatus.None;

            if (isBlank)
            {
                existingSettings = new PosSettings();
                // On a first save, validation, the host check and the equality check are skipped,
                // and the flags start with IsBlank.
                resultStatus |= UpdateSettingsStatus.IsBlank;
            }
            else
            {
                // Throws WrongPosSettingsException before any field is changed, so a login
                // mismatch leaves the row untouched.
                ValidateSettings(settings, existingSettings);
                
                if (NeedResetDatabase(settings, existingSettings))
                {
                    // Returns without copying or saving anything.
                    return UpdateSettingsStatus.HostOrLoginChanged;
                }

                // NoChange requires every compared field to match and the MQ credentials to be
                // marked as front-supplied already. If they came from another source, the update
                // goes on so UpdateMqSettings can switch the source to Front.
                if (AreSettingsEqual(existingSettings, settings, ResolveMqAddress(settings, existingSettings)) &&
                    existingSettings.MqCredentialsSource == MqCredentialsSource.Front)
                {
                    return UpdateSettingsStatus.NoChange;
                }
            }

            // Tested before UpdatePosSettings copies the password. On a first save it compares
            // against the value in the newly created PosSettings.
            if (existingSettings.Password != settings.Password)
            {
                resultStatus |= UpdateSettingsStatus.PasswordChanged;
            }

            // Must run before UpdatePosSettings, because the comparison needs the stored MQ values
            // before they are overwritten.
            if (isChanged && MqSettingsChanged(settings, existingSettings, ResolveMqAddress(settings, existingSettings)))
            {
                resultStatus |= UpdateSettingsStatus.MqConnectionSettingsChanged;
            }

            // isChanged is passed as applyMqSettings, so a first save does not copy the MQ fields
            // from the incoming settings.
            var isPosSettingsUpdated = UpdatePosSettings(settings, existingSettings, isChanged);
            if (isPosSettingsUpdated)
            {
                resultStatus |= UpdateSettingsStatus.Updated;
            }

            if (isBlank)
            {
                Repositories.PosSettings.Add(session, existingSettings);
            }
            else
            {
                Repositories.PosSettings.Update(session, existingSettings);
            }

            // Pushes the added or updated row to the database inside the transaction before the
            // flags are returned.
            session.Flush();
            return resultStatus;
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive. Both logins appear in the warning before
        /// the throw.
        /// </summary>
        private static void ValidateSettings(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            if (settings.Login != existingSettings.Login)
            {
                Log.Warn("Received new login (" + settings.Login + ") that differs from existing (" +
                        existingSettings.Login + ").");
                throw new WrongPosSettingsException(Resources.LoginDiffersFromExisting);
            }
        }

        /// <summary>
        /// Проверяет, нужно ли сброс базы данных при изменении текущих настроек.
        /// </summary>
        /// <param name="settings">Новые настройки POS.</param>
        /// <param name="existingSettings">Существующие настройки POS.</param>
        /// <returns>Возвращает True, если нужно сбросить базу данных, иначе - False.</returns>
        private static bool NeedResetDatabase(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            // Runs after ValidateSettings has already rejected any login that differs. An empty
            // stored login or host never counts as changed.
            return LoginChanged(settings, existingSettings)
                || HostChanged(settings, existingSettings);
        }

        /// <summary>
        /// Проверяет, изменился ли хост сервера.
        /// </summary>
        /// <param name="settings">Новые настройки POS.</param>
        /// <param name="existingSettings">Существующие настройки POS.</param>
        /// <returns>Возвращает True, если хост изменился, иначе - False.</returns>
        private static bool HostChanged(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            // An empty stored host never counts as a change, so the first host value is always
            // accepted.
            if (string.IsNullOrEmpty(existingSettings.MainServerHost))
            {
                return false;
            }

            try
            {
                var oldBizUri = new Uri(existingSettings.MainServerHost);
                var newBizUri = new Uri(settings.MainServerHost);
                return !string.Equals(oldBizUri.Host, newBizUri.Host);
            }
            catch (Exception)
            {
                // Reached when either value cannot be parsed as an absolute URI, including a null
                // new host. The whole strings are then compared, ignoring case.
                return !string.Equals(existingSettings.MainServerHost, settings.MainServerHost, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Проверяет, изменился ли логин.
        /// </summary>
        /// <param name="settings">Новые настройки POS.</param>
        /// <param name="existingSettings">Существующие настройки POS.</param>
        /// <returns>Возвращает True, если логин изменился, иначе - False.</returns>
        private static bool LoginChanged(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            // An empty stored login never counts as changed. Otherwise the comparison ignores
            // letter case.
            return !string.IsNullOrEmpty(existingSettings.Login)
                && !string.Equals(existingSettings.Login, settings.Login, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Проверяет, изменились ли настройки подключения к RabbitMQ.
        /// </summary>
        /// <param name="settings">Новые настройки POS.</param>
        /// <param name="existingSettings">Существующие настройки POS.</param>
        /// <param name="address">Протокол/порт подключения к RabbitMQ, вычисленные из новых и существующих настроек.</param>
        /// <returns>True, если настройки подключения к RabbitMQ изменились, иначе - False.</returns>
        private static bool MqSettingsChanged(QuarimexPosSettings settings, PosSettings existingSettings, (string Protocol, int? Port) address)
        {
            // Protocol, host and login ignore case. The password and sync domain are compared
            // ordinally. The protocol and port are the resolved values, not the raw incoming ones.
            return
                !string.Equals(existingSettings.MqProtocol, address.Protocol, StringComparison.InvariantCultureIgnoreCase)
                || !string.Equals(existingSettings.MqHost, settings.MqHost, StringComparison.InvariantCultureIgnoreCase)
                || existingSettings.MqPort != address.Port
                || !string.Equals(existingSettings.MqLogin, settings.MqLogin, StringComparison.InvariantCultureIgnoreCase)
                || !string.Equals(existingSettings.MqPassword, settings.MqPassword)
                || !Equals(existingSettings.IsHttpSyncPermitted, settings.IsHttpSyncPermitted)
                || !string.Equals(settings.BizDomainToSync, existingSettings.BizDomainToSync)
                || !Equals(settings.BizPortToSync, existingSettings.BizPortToSync);
        }

        /// <summary>
        /// Проверяет, равны ли значения настроек.
        /// </summary>
        /// <param name="settings">Существующие настройки POS.</param>
        /// <param name="settingsDto">Новые настройки POS.</param>
        /// <param name="address">Протокол/порт подключения к RabbitMQ, вычисленные из новых и существующих настроек.</param>
        /// <returns>True, если значения настроек равны, иначе - False.</returns>
        /// <exception cref="ArgumentNullException">Если любая из переданных аргументов равна null.</exception>
        private static bool AreSettingsEqual(PosSettings settings, QuarimexPosSettings settingsDto, (string Protocol, int? Port) address)
        {
            // Both arguments must be non-null; either null throws ArgumentNullException.
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }
            if (settingsDto == null)
            {
                throw new ArgumentNullException(nameof(settingsDto));
            }
            // The string fields use ==, an ordinal comparison, except the MQ protocol, which
            // ignores case. The client protocol is converted to its stored form before comparison.
            return settings.Login == settingsDto.Login
                   && settings.Password == settingsDto.Password
                   && settings.MainServerHost == settingsDto.MainServerHost
                   && settings.BizDomainToSync == settingsDto.BizDomainToSync
                   && settings.IsHttpSyncPermitted == settingsDto.IsHttpSyncPermitted
                   && settings.BizPortToSync == settingsDto.BizPortToSync
                   && string.Equals(settings.MqProtocol, address.Protocol, StringComparison.InvariantCultureIgnoreCase)
                   && settings.MqHost == settingsDto.MqHost
                   && settings.MqPort == address.Port
                   && settings.MqLogin == settingsDto.MqLogin
                   && settings.MqPassword == settingsDto.MqPassword
                   && settings.ClientProtocol == ClientProtocolConverter.ToBo(settingsDto.ClientProtocol)
                   && settings.ClientTimeoutInSeconds == settingsDto.ClientTimeoutInSeconds
                   && settings.Locale == settingsDto.Locale;
        }

        /// <summary>
        /// Copies each field that differs, logs its name, and returns true if at least one was
        /// copied. The MQ fields are handled only when applyMqSettings is true.
        /// </summary>
        private bool UpdatePosSettings(QuarimexPosSettings settings, PosSettings existingSettings, bool applyMqSettings)
        {
            var result = false;

            if (existingSettings.Login != settings.Login)
            {
                result = true;
                Log.Debug("existingSettings.Login is changed");
                existingSettings.Login = settings.Login;
            }

            if (existingSettings.Password != settings.Password)
            {
                result = true;
                Log.Debug("existingSettings.Password is changed");
                existingSettings.Password = settings.Password;
            }

            if (existingSettings.MainServerHost != settings.MainServerHost)
            {
                result = true;
                Log.Debug("existingSettings.MainServerHost is changed");
                existingSettings.MainServerHost = settings.MainServerHost;
            }

            if (existingSettings.ClientProtocol != ClientProtocolConverter.ToBo(settings.ClientProtocol))
            {
                result = true;
                Log.Debug("existingSettings.ClientProtocol is changed");
                existingSettings.ClientProtocol = ClientProtocolConverter.ToBo(settings.ClientProtocol);
            }

            if (existingSettings.ClientTimeoutInSeconds != settings.ClientTimeoutInSeconds)
            {
                result = true;
                Log.Debug("existingSettings.ClientTimeoutInSeconds is changed");
                existingSettings.ClientTimeoutInSeconds = settings.ClientTimeoutInSeconds;
            }

            if (existingSettings.Locale != settings.Locale)
            {
                result = true;
                Log.Debug("existingSettings.Locale is changed");
                existingSettings.Locale = settings.Locale;
            }

            // Short-circuits, so UpdateMqSettings, and with it the MQ copy and the switch to
            // Front, runs only when applyMqSettings is true.
            if (applyMqSettings && UpdateMqSettings(settings, existingSettings))
            {
                result = true;
            }

            if (existingSettings.BizDomainToSync != settings.BizDomainToSync)
            {
                result = true;
                Log.Debug("existingSettings.BizDomainToSync is changed");
                existingSettings.BizDomainToSync = settings.BizDomainToSync;
            }

            if (existingSettings.BizPortToSync != settings.BizPortToSync)
            {
                result = true;
                Log.Debug("existingSettings.BizPortToSync is changed");
                existingSettings.BizPortToSync = settings.BizPortToSync;
            }

            if (existingSettings.IsHttpSyncPermitted != settings.IsHttpSyncPermitted)
            {
                result = true;
                Log.Debug("existingSettings.IsHttpSyncPermitted is changed");
                existingSettings.IsHttpSyncPermitted = settings.IsHttpSyncPermitted;
            }

            Log.DebugFormat("Updated pos settings: {0}, isChanged = {1}", existingSettings, result);
            return result;
        }

        /// <summary>
        /// Определяет фактический протокол/порт для подключения к RabbitMQ на основе новых и существующих настроек.
        /// </summary>
        private (string Protocol, int? Port) ResolveMqAddress(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            // Starts from the incoming values. A blank protocol or null port is then filled from
            // the defaults or from the stored row.
            var protocol = settings.MqProtocol;
            var port = settings.MqPort;
            
            // Defaults apply only when the stored source is not None and the incoming host is
            // non-blank. Example: with source Front, host mq, a blank protocol and a null port,
            // the result is the configured defaults. With source None the stored protocol and port
            // are returned instead.
            if (existingSettings.MqCredentialsSource != MqCredentialsSource.None
                && !settings.MqHost.IsNullOrWhiteSpace())
            {
                if (protocol.IsNullOrWhiteSpace())
                {
                    protocol = this.defaultMqProtocol;
                }

                if (port == null)
                {
                    port = this.defaultMqPort;
                }
            }

            // A protocol or port that is still missing falls back to the stored value, so that
            // field keeps its current value.
            return (protocol.IsNullOrWhiteSpace() ? existingSettings.MqProtocol : protocol, port ?? existingSettings.MqPort);
        }

        private bool UpdateMqSettings(QuarimexPosSettings settings, PosSettings existingSettings)
        {
            var result = false;
            var address = ResolveMqAddress(settings, existingSettings);
            var protocol = address.Protocol;
            var port = address.Port;
            
            // After resolving, the protocol can be null only if the stored one is null too. In
            // that case nothing is written.
            if (protocol != null && existingSettings.MqProtocol != protocol)
            {
                result = true;
                Log.Debug("existingSettings.MqProtocol is changed");
                existingSettings.MqProtocol = protocol;
            }

            if (existingSettings.MqHost != settings.MqHost)
            {
                result = true;
                Log.Debug("existingSettings.MqHost is changed");
                existingSettings.MqHost = settings.MqHost;
            }

            // The port is written only when a resolved value exists and differs from the stored
            // one.
            if (port != null && existingSettings.MqPort != port)
            {
                result = true;
                Log.Debug("existingSettings.MqPort is changed");
                existingSettings.MqPort = port;
            }

            if (existingSettings.MqLogin != settings.MqLogin)
            {
                result = true;
                Log.Debug("existingSettings.MqLogin is changed");
                existingSettings.MqLogin = settings.MqLogin;
            }

            if (existingSettings.MqPassword != settings.MqPassword)
            {
                result = true;
                Log.Debug("existingSettings.MqPassword is changed");
                existingSettings.MqPassword = settings.MqPassword;
            }

            // Every run marks the credentials as front-supplied. A row that had another source
            // therefore always reports a change here.
            if (existingSettings.MqCredentialsSource != MqCredentialsSource.Front)
            {
                result = true;
                Log.Debug($"existingSettings.MqCredentialsSource is changed from {existingSettings.MqCredentialsSource} to {MqCredentialsSource.Front}");
                existingSettings.MqCredentialsSource = MqCredentialsSource.Front;
            }

            return result;
        }
    }
}
