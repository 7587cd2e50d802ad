using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using System;
using System.Security.Cryptography;
using System.Threading;
using daldeZa.Auth.Security;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Предоставляет учетные данные для аутентификации токенов доступа Pos.
    /// <para>
    /// Этот поставщик обеспечивает создание и хранение безопасных учетных данных,
    /// используемых для проверки и выпуска токенов доступа для Pos-сервисов.
    /// </para>
    /// </summary>
    public sealed class PosAccessTokenCredentialsProvider : IAccessTokenCredentialsProvider
    {
        /// <summary>
        /// Passed as the third argument to every AccessTokenCredentials built here, so configured
        /// and generated secrets share it.
        /// </summary>
        private const string TokenMarker = "PosLoginToken";

        /// <summary>
        /// Отложенный доступ к учетным данным токена, обеспечивающий потокобезопасную инициализацию.
        /// </summary>
        private Lazy<AccessTokenCredentials> lazyAccessTokenCredentials;

        /// <summary>
        /// Builds a fresh Lazy after a failed read, since a Lazy keeps a thrown exception for good.
        /// </summary>
        private readonly Func<Lazy<AccessTokenCredentials>> createLazyAccessTokenCredentials;

        /// <summary>
        /// Инициализирует новый экземпляр класса <see cref="PosAccessTokenCredentialsProvider"/>.
        /// </summary>
        /// <param name="sessionManager">Менеджер сессий для работы с базой данных.</param>
        /// <param name="password">Пароль для шифрования токена.</param>
        /// <param name="salt">Соль для шифрования токена.</param>
        public PosAccessTokenCredentialsProvider(ISessionManager sessionManager, string password, string salt)
        {
            // Only the Lazy is built here; the database is not touched until Credentials is first
            // read.
            createLazyAccessTokenCredentials = () => CreateLazyAccessTokenCredentials(sessionManager, password, salt);
            lazyAccessTokenCredentials = createLazyAccessTokenCredentials();
        }

        /// <summary>
        /// Получает учетные данные токена доступа.
        /// </summary>
        public AccessTokenCredentials Credentials
        {
            get
            {
                var lazy = lazyAccessTokenCredentials;
                try
                {
                    return lazy.Value;
                }
                catch
                {
                    // A failed database read must not fail every later call: the next call reads again.
                    Interlocked.CompareExchange(ref lazyAccessTokenCredentials, createLazyAccessTokenCredentials(), lazy);
                    throw;
                }
            }
        }

        private static Lazy<AccessTokenCredentials> CreateLazyAccessTokenCredentials(ISessionManager sessionManager, string password, string salt)
        {
            var logger = DaldeZaLogManager.GetLogger(typeof(PosAccessTokenCredentialsProvider));

            // Validate provided credentials
            var isCredentialValid = IsCredentialValid(password) && IsCredentialValid(salt);
            // Both values must pass the 8-character minimum; if either fails, both configured
            // values are ignored and the stored or generated pair is used.
            if (isCredentialValid)
            {
                // Below 32 characters only a warning is logged; the configured value is still
                // used.
                if (password.Length < 32)
                {
                    logger.Warn(
                        $"The AccessTokenPassword has an insecure length of {password.Length} characters. Use 32 random characters or more.");
                }

                if (salt.Length < 24)
                {
                    logger.Warn(
                        $"The AccessTokenSalt has an insecure length of {salt.Length} characters. Use 24 characters or more.");
                }

                return new Lazy<AccessTokenCredentials>(
                    () => new AccessTokenCredentials(password, salt, TokenMarker),
                    LazyThreadSafetyMode.ExecutionAndPublication);
            }

            // If the provided credentials are missing or invalid, load or generate and store secure credentials
            logger.Error("The AccessTokenPassword or AccessTokenSalt is insecure. Generating new values.");
            // ExecutionAndPublication runs the factory once even under concurrent first reads, so
            // two threads cannot generate and save different secrets.
            return new Lazy<AccessTokenCredentials>(
                () =>
                {
                    var posTokenCredentials = GetPosTokenCredentials(sessionManager, logger);
                    // Null means no stored row; a failed read throws instead, so a stored pair is
                    // never replaced by a newly generated one.
                    if (posTokenCredentials == null)
                    {
                        posTokenCredentials = new PosTokenCredentials
                        {
                            Password = GeneratePassword(),
                            Salt = GenerateSalt()
                        };
                        // A failed save is only logged; the new pair is still returned and lives
                        // for this process, and the next start generates a different one.
                        SavePosTokenCredentials(sessionManager, posTokenCredentials, logger);
                    }
                    return new AccessTokenCredentials(posTokenCredentials.Password, posTokenCredentials.Salt, TokenMarker);
                },
                LazyThreadSafetyMode.ExecutionAndPublication);
        }

        /// <summary>
        /// Проверяет, является ли указанное учетное данные допустимым.
        /// </summary>
        /// <param name="credential">Учетные данные для проверки.</param>
        /// <returns>Возвращает true, если учетные данные действительны, иначе false.</returns>
        private static bool IsCredentialValid(string credential)
        {
            // Whitespace-only or shorter than 8 characters counts as missing.
            return !string.IsNullOrWhiteSpace(credential) && credential.Length >= 8;
        }

        /// <summary>
        /// Получает учетные данные токена POS из базы данных.
        /// </summary>
        /// <param name="sessionManager">Менеджер сессий для работы с базой данных.</param>
        /// <param name="logger">Логгер для записи ошибок.</param>
        /// <returns>Учетные данные токена POS или null, если записи не найдены.</returns>
        private static PosTokenCredentials GetPosTokenCredentials(ISessionManager sessionManager, ILog logger)
        {
            try
            {
                // The credentials are kept as a singleton row, so at most one stored pair is read.
                var posTokenCredentials = sessionManager.CallTransacted(session => session.TryGetSingleton<PosTokenCredentials>());
                return posTokenCredentials;
            }
            catch (Exception exception)
            {
                logger.Error(exception, $"Error retrieving {nameof(PosTokenCredentials)} from the database.");
                throw;
            }
        }

        /// <summary>
        /// Сохраняет учетные данные токена POS в базу данных.
        /// </summary>
        /// <param name="sessionManager">Менеджер сессий для работы с базой данных.</param>
        /// <param name="credentials">Учетные данные для сохранения.</param>
        /// <param name="logger">Логгер для записи ошибок.</param>
        private static void SavePosTokenCredentials(ISessionManager sessionManager, PosTokenCredentials credentials, ILog logger)
        {
            try
            {
                sessionManager.RunTransacted(session => session.Save(credentials));
            }
            catch (Exception exception)
            {
                logger.Error(exception, $"Error saving {nameof(PosTokenCredentials)} to the database.");
            }
        }

        /// <summary>
        /// Генерирует пароль.
        /// </summary>
        /// <param name="byteLength">Длина пароля в байтах.</param>
        /// <returns>Сгенерированный пароль.</returns>
        private static string GeneratePassword(int byteLength = 32)
        {
            // 32 random bytes give a 44-character Base64 string, above the 32-character warning
            // threshold.
            return GenerateRandomString(byteLength);
        }

        /// <summary>
        /// Генерирует соль.
        /// </summary>
        /// <param name="byteLength">Длина соли в байтах.</param>
        /// <returns>Сгенерированная соль.</returns>
        private static string GenerateSalt(int byteLength = 16)
        {
            // 16 random bytes give a 24-character Base64 string, exactly the 24-character salt
            // threshold.
            return GenerateRandomString(byteLength);
        }

        /// <summary>
        /// Генерирует случайную строку заданной длины в байтах.
        /// </summary>
        /// <param name="byteLength">Длина строки в байтах.</param>
        /// <returns>Сгенерированная случайная строка.</returns>
        private static string GenerateRandomString(int byteLength)
        {
            var randomBytes = new byte[byteLength];

            // A cryptographic generator is used because these values sign access tokens.
            using (var randomNumberGenerator = RandomNumberGenerator.Create())
            {
                randomNumberGenerator.GetBytes(randomBytes);
            }

            // Base64 makes the length 4 * ceil(n / 3) characters, e.g. 16 bytes to 24.
            return Convert.ToBase64String(randomBytes);
        }
    }
}
