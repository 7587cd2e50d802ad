using System;
using System.Collections.Specialized;
using jalneLio.Common;

namespace midaRex.Pos.Common.Config
{
    //общий класс для чтения настроек
    public abstract class AbstractAppSettingsProvider
    {
        /// <summary>
        /// Null until a subclass sets it; AppSettingsProvider fills it in Initialize.
        /// </summary>
        protected NameValueCollection Settings;

        public string GetStringValue(string key)
        {
            return ConfigHelper.Instance.GetValue(key, Settings);
        }

        /// <summary>
        /// The default is returned only when the key is absent.
        /// </summary>
        public string GetStringValue(string key, string defaultValue)
        {
            return GetStringValue(key) ?? defaultValue;
        }

        public bool GetBoolValue(string key)
        {
            // bool.Parse accepts only "true" or "false" in any case, with surrounding spaces. "1"
            // or "yes" throws FormatException.
            return bool.Parse(GetStringValue(key));
        }

        public int GetIntValue(string key)
        {
            // Throws FormatException on non-numeric text and OverflowException outside the int
            // range. Parsing follows the current culture.
            return int.Parse(GetStringValue(key));
        }

        public int? GetNullableIntValue(string key)
        {
            // Returns null for any text int.TryParse rejects: empty, non-numeric or out of range.
            if (!int.TryParse(GetStringValue(key), out var val))
                return null;

            return val;
        }

        public double GetDoubleValue(string key)
        {
            // Parsing follows the current culture. Under a culture where the dot is the group
            // separator, "1.5" reads as 15.
            return double.Parse(GetStringValue(key));
        }

        public short GetShortValue(string key)
        {
            // The range is -32768 to 32767; larger values throw OverflowException.
            return short.Parse(GetStringValue(key));
        }

        public long GetLongValue(string key)
        {
            return long.Parse(GetStringValue(key));
        }

        public Guid GetGuidValue(string key)
        {
            return Guid.Parse(GetStringValue(key));
        }

        public TimeSpan GetTimeSpanValue(string key)
        {
            // The text "1" means one day, not one second; "00:00:30" is thirty seconds.
            return TimeSpan.Parse(GetStringValue(key));
        }

        public float GetFloatValue(string key)
        {
            // Parsing depends on culture, as in GetDoubleValue.
            return float.Parse(GetStringValue(key));
        }
    }

    public class AppSettingsProvider : AbstractAppSettingsProvider
    {
        private static AppSettingsProvider instance;

        /// <summary>
        /// Each call replaces the previous instance. The collection is kept by reference, so later
        /// changes to it are seen by the getters.
        /// </summary>
        public static void Initialize(NameValueCollection settings)
        {
            instance = new AppSettingsProvider
            {
                Settings = settings
            };
        }

        /// <summary>
        /// Throws until Initialize has run, so no setting can be read before then.
        /// </summary>
        public static AbstractAppSettingsProvider Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception($"{nameof(AppSettingsProvider)} instance was not initialized");
                }

                return instance;
            }
        }
    }

    /// <summary>
    /// These values are the keys looked up in configuration; changing a value changes which setting
    /// is read.
    /// </summary>
    public class ConfigProperties
    { 
        /// <summary> 
        /// Окружение - тестовое или нет
        /// </summary>
        public const string IsTestEnvironment = "IsTestEnvironment";

        #region База

        public const string ConnectionString = "db.connection_string";
        public const string ConnectionStringMaster = "db.connection_string.master";
        public const string CommandTimeout = "db.command_timeout";
        public const string MemoryLimit = "db.memoryLimitMb";
        public const string DBType = "db.type";
        public const string DBFolder = "db.liteDbFolderName";

        #endregion

        #region Очереди сообщений

        public const string RmqUri = "RabbitMqUri";
        public const string RmqConnectionTimeout = "RabbitMqConnectionTimeout";
        public const string RmqNetworkRecoveryInterval = "RabbitMqNetworkRecoveryInterval";
        public const string RmqUseBackgroundThreadsForIo = "RabbitMqUseBackgroundThreadsForIO";
        public const string RmqContinuationTimeout = "RabbitMqContinuationTimeout";
        public const string RmqPersistentChannelsQuantity = "RabbitMQPersistentChannelsQuantity";
        public const string RmqOperationsLoggingEnabled = "RabbitMQOperationsLoggingEnabled";
        public const string RmqListenerSelfCheckIntervalMs = "RabbitMqListenerSelfCheckIntervalMs";
        public const string RmqDefaultPort = "RabbitMqDefaultPort";
        public const string RmqDefaultProtocol = "RabbitMqDefaultProtocol";

        #endregion

        #region Синхронизация гостей

        // таймаут на сингл-синхронизацию
        public const string SynchronizeTimeout = "SynchronizeTimeout";

        // таймаут на синхронизацию из офлайна
        public const string SingleGuestSynchronizeTimeout = "SingleGuestSynchronizeTimeout";

        // Периодичность выгрузки чеков
        public const string SynchronizeTtl = "SynchronizeTtl";

        /// <summary>
        /// Read in seconds by ServicesModule.
        /// </summary>
        public const string SingleGuestSynchronizeTtl = "SingleGuestSynchronizeTtl";

        // таймаут на синхронизацию времени
        public const string TimeSynchronizeTimeout = "TimeSynchronizeTimeout";

        // Размер батча при синхронизации
        public const string GuestsBatchSize = "GuestsBatchSize";

        // Период неактивности чека, по истечении которого он считается оффлайновый
        public const string OfflineThreshold = "OfflineThreshold";

        #region "Redis"

        /// <summary>
        /// Both values are parsed with TimeSpan.Parse.
        /// </summary>
        public const string CacheTtl = "CacheTtl";
        public const string SentDataExpirationPeriod = "SentDataExpirationPeriod";

        #endregion

        #region Техподдержка

        // Машинное имя сервера техподдержки
        public const string TroubleshooterPipeName = "troubleshooterPipeName";

        #endregion

        /// <summary>
        /// Поле в appConfig, блокирует обращение к RazorEngine из online
        /// </summary>
        public const string LockRazorEngineUsage = "LockRazorEngineUsage";

        /// <summary>
        /// Поле в appConfig, определяет количество секунд, в течение которых,
        /// с момента последнего изменения чека, чек считается offline
        /// </summary>
        public const string OfflinePeriod = "OfflinePeriod";

        /// <summary>
        /// Минимальный порог фрагментации, скользящее окно начинается при минимальном пороге и заканчивается на пороге больше которого требуется пересборка индекса
        /// </summary>
        public const string FragmentationMinThreshold = "FragmentationMinThreshold";

        /// <summary>
        /// Порог выставленный в базе, если фрагментация достигнет этого порога, потребуется пересобрать индексы
        /// </summary>
        public const string FragmentationRebuildThreshold = "FragmentationRebuildThreshold";

        /// <summary>
        /// Пароль для подписи токенов доступа к AccessTokenProvider в Biz
        /// </summary>
        public const string AccessTokenPassword = "AccessTokenPassword";
        /// <summary>
        /// Passed together with AccessTokenPassword to the access token service.
        /// </summary>
        public const string AccessTokenSalt = "AccessTokenSalt";

        /// <summary>
        /// Включить запись информации о вызовах API лоялти
        /// </summary>
        public const string IsLoyaltyTraceEnabled = "IsLoyaltyTraceEnabled";

        #endregion
    }
}
