using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using Loyalty.Brand.Resources;
using Brarovo.Framework;

namespace jalneLio.Common
{
    /// <summary>
    /// Класс, предоставляющий пути к файлам и каталогам для локальных данных для POS-части.
    /// </summary>
    public static class PosLocalDataHelper
    {
        /// <summary>
        /// Папка для хранения логов.
        /// </summary>
        /// <returns></returns>
        public static string GetLogsPath()
        {
            return Path.Combine(EnsureAppDataPath(), LogsDirectoryName);
        }

        /// <summary>
        /// Путь до файла для хранения трейс лога. 
        /// </summary>
        /// <returns></returns>
        public static string GetTraceLogPath()
        {
            return Path.Combine(EnsureAppDataPath(), TraceLogFileName);
        }

        /// <summary>
        /// Путь к файлу override.config 
        /// </summary>
        /// <returns></returns>
        public static string GetOverrideConfigPath()
        {
            return Path.Combine(EnsureAppDataPath(), GetOverrideConfigFileName());
        }

        /// <summary>
        /// Путь к исполняемому файлу, используемого для запуска обновления программы.  
        /// </summary>
        /// <returns></returns>
        public static string GetUpdateVersionExecutableFilePath()
        {
            return Path.Combine(EnsureAppDataPath(), UpdateVersionExecutableFileName);
        }

        /// <summary>
        /// Путь к файлу, содержащего сообщение об обновлении программы.  
        /// </summary>
        /// <returns></returns>
        public static string GetUpdateVersionResponseTextFilePath()
        {
            return Path.Combine(EnsureAppDataPath(), UpdateVersionResponseTextFileName);
        }

        /// <summary>
        /// Проверяет что путь до корневого каталога приложения в локальных данных пользователя существует. Если его нет - то создает.
        /// </summary>
        public static string EnsureAppDataPath()
        {
            // Creates the directories on every call, so callers can write to the returned path at
            // once.
            return EnsureAppDataPath(GetDefaultAppDataRoot());
        }

        internal static string EnsureAppDataPath(string appDataRoot)
        {
            var commonDataPath = GetCompanyDataPath(appDataRoot);

            // The company folder is created first because the POS folder lives inside it.
            if (!Directory.Exists(commonDataPath))
            {
                Directory.CreateDirectory(commonDataPath);
            }

            var posDataPath = GetPosDataPath(commonDataPath);

            if (!Directory.Exists(posDataPath))
            {
                Directory.CreateDirectory(posDataPath);
            }

            return posDataPath;
        }

        /// <summary>
        /// Безопасно мигрирует старые данные.
        /// Возвращается перечень ошибок, что были пойманы в процессе
        /// </summary>
        /// <returns>Перечень ошибок</returns>
        public static IEnumerable<Exception> MigrateLegacyDataSafe()
        {
            // Any exception, even one from path setup before the per-file steps, is returned in
            // the list and never thrown.
            return RunSafe(MigrateLegacyData);
        }

        /// <summary>
        /// Пытается мигрировать старые данные, если какие-то находятся
        /// </summary>
        /// <returns>Перечень ошибок, если что-то пошло не так</returns>
        public static IEnumerable<Exception> MigrateLegacyData()
        {
            return MigrateLegacyData(GetDefaultAppDataRoot());
        }

        #region Приватные методы

        private static string GetDefaultAppDataRoot()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        private static string GetCompanyDataPath(string appDataRoot)
        {
            return Path.Combine(appDataRoot, BrandInfo.Brand);
        }

        private static string GetPosDataPath(string companyDataPath)
        {
            return Path.Combine(companyDataPath, BrandInfo.PosServerProductName);
        }

        /// <summary>
        /// Миграция логов
        /// </summary>
        /// <param name="legacyPath">Путь к старым логам</param>
        /// <param name="legacyPrefix">Префикс к старым файлам</param>
        /// <param name="posDataPath">Путь до новых данных</param>
        private static IEnumerable<Exception> MigrateLegacyLogs(string legacyPath, string legacyPrefix, string posDataPath)
        {
            // No old logs folder means nothing to move and no new Logs folder is created.
            if (!Directory.Exists(legacyPath))
            {
                return Array.Empty<Exception>();
            }

            var logsPath = Path.Combine(posDataPath, LogsDirectoryName);

            if (!Directory.Exists(logsPath))
            {
                Directory.CreateDirectory(logsPath);
            }

            var searchPattens = new[]
            {
                $"{legacyPrefix}*.log.zip",
                $"{legacyPrefix}*.log"
            };

            // Distinct guards against a file being matched by both patterns.
            var files = searchPattens
                .SelectMany(pattern => Directory.GetFiles(legacyPath, pattern))
                .Distinct()
                .ToList();

            if (files.Count == 0)
            {
                return Array.Empty<Exception>();
            }

            var legacyMigrationErrors = new List<Exception>();
            foreach (var legacyFilePath in files)
            {
                // Each file is moved on its own, so one locked file does not stop the rest.
                legacyMigrationErrors.AddRange(RunSafe(() => MigrateLegacyLogFile(legacyFilePath, legacyPrefix, logsPath)));
            }

            return legacyMigrationErrors;
        }

        private static void MigrateLegacyLogFile(string legacyFilePath, string legacyFilePrefix, string destinationDirectoryPath)
        {
            if (!File.Exists(legacyFilePath))
            {
                return;
            }

            var legacyFileName = Path.GetFileName(legacyFilePath);
            // Every occurrence of the old prefix in the name is replaced, not only the leading
            // one.
            var newFileName = legacyFileName.Replace(legacyFilePrefix, LogFileNamePrefix);;
            var newFilePath = Path.Combine(destinationDirectoryPath, newFileName);

            // если уже есть (от предыдущих миграций) - то пропускаем
            if (File.Exists(newFilePath))
            {
                return;
            }

            File.Move(legacyFilePath, newFilePath);
        }

        /// <summary>
        /// Пытается мигрировать файл override.config
        /// </summary>
        /// <param name="legacyPath">Путь к старому файлу для override.config</param>
        /// <param name="posDataPath">Путь к директории с локальными данными POS</param>
        private static void MigrateLegacyOverrideConfig(string legacyPath, string posDataPath)
        {
            var overridePath = Path.Combine(posDataPath, GetOverrideConfigFileName());

            // The new file wins: an existing override is never overwritten by the old one.
            if (!File.Exists(legacyPath)
                // если файл уже есть - то выходим
                || File.Exists(overridePath))
            {
                return;
            }

            File.Move(legacyPath, overridePath);
        }

        /// <summary>
        /// Метод возвращает имя файла override.config в зависимости от текущего имени исполняемого файла.
        /// </summary>
        private static string GetOverrideConfigFileName()
        {
            // The name depends on the running executable, so each exe keeps its own override file.
            var exePath = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath;
            return string.Format(OverrideConfigFileNameTemplate, Path.GetFileName(exePath));
        }

        /// <summary>
        /// Пытается мигрировать файл updateResponse.txt
        /// </summary>
        /// <param name="legacyPath">Путь к старому файлу для updateResponse.txt</param>
        /// <param name="posDataPath">Путь к директории с локальными данными POS</param>
        private static void MigrateUpdateVersionResponseTextFile(string legacyPath, string posDataPath)
        {
            var updateResponsePath = Path.Combine(posDataPath, UpdateVersionResponseTextFileName);

            if (!File.Exists(legacyPath)
                // если файл уже есть - то выходим
                || File.Exists(updateResponsePath))
            {
                return;
            }

            File.Move(legacyPath, updateResponsePath);
        }

        /// <summary>
        /// Пытается мигрировать файл UpdateVersion.exe
        /// </summary>
        /// <param name="legacyPath">Путь к старому файлу для UpdateVersion.exe</param>
        /// <param name="posDataPath">Путь к директории с локальными данными POS</param>
        private static void MigrateUpdateVersionExecutableFile(string legacyPath, string posDataPath)
        {
            var updateExecutablePath = Path.Combine(posDataPath, UpdateVersionExecutableFileName);

            if (!File.Exists(legacyPath)
                // если файл уже есть - то выходим
                || File.Exists(updateExecutablePath))
            {
                return;
            }

            File.Move(legacyPath, updateExecutablePath);
        }

        /// <summary>
        /// Запустить с защитой действие, которое может сломаться
        /// Если что-то сломалось, оно сломается только в рамках его действия, остальные будут корректно отработаны
        /// </summary>
        /// <param name="action">Действие</param>
        private static IEnumerable<Exception> RunSafe(Action action)
        {
            try
            {
                action();

                return Array.Empty<Exception>();
            }
            catch (Exception ex)
            {
                return new [] { ex };
            }
        }

        private static IEnumerable<Exception> RunSafe(Func<IEnumerable<Exception>> func)
        {
            try
            {
                return func();
            }
            catch (Exception ex)
            {
                return new [] { ex };
            }
        }

        /// <summary>
        /// Пытается мигрировать старый файл трейс-лога в файл LoyaltyPos-trace.log.
        /// </summary>
        /// <param name="legacyPath">Путь к старому файлу с трейс-логами.</param>
        /// <param name="posDataPath">Путь к директории с локальными данными POS</param>
        private static void MigrateLegacyTraceLog(string legacyPath, string posDataPath)
        {
            var traceLogPath = Path.Combine(posDataPath, TraceLogFileName);

            if (!File.Exists(legacyPath) || File.Exists(traceLogPath))
            {
                return;
            }

            File.Move(legacyPath, traceLogPath);
        }

        #endregion

        public const string LogsDirectoryName = "Logs";
        public const string LogFileNamePrefix = "LoyaltyPos";
        public const string TraceLogFileName = "LoyaltyPos-trace.log";
        public const string UpdateVersionExecutableFileName = "UpdateVersion.exe";
        public const string UpdateVersionResponseTextFileName = "updateResponse.txt";
        private const string OverrideConfigFileNameTemplate = "{0}.override";
        private const string LegacyCompanyDataDirectoryName = "braratro";
        private const string LegacyPosDataDirectoryName = "midaRex";
        private const string LegacyTraceLogFileName = "evreria-trace.log";
        private const string LegacyLogsFileNamePrefix = "midaRex";


        /// <summary>
        /// Внутренний метод миграции с явно заданным корнем данных приложения (используется в unit-тестах).
        /// </summary>
        internal static IEnumerable<Exception> MigrateLegacyData(string appDataRoot, string legacyCompanyDataDirName = LegacyCompanyDataDirectoryName,
            string legacyPosDataDirName = LegacyPosDataDirectoryName, string legacyTraceLogFileName = LegacyTraceLogFileName, string legacyLogsFileNamePrefix = LegacyLogsFileNamePrefix)
        {
            var legacyCompanyDataPath = Path.Combine(appDataRoot, legacyCompanyDataDirName);

            var legacyPosDataPath = Path.Combine(legacyCompanyDataPath, legacyPosDataDirName);

            // No old POS folder means there was no old install, and the new folder isn't created.
            if (!Directory.Exists(legacyPosDataPath))
            {
                return Array.Empty<Exception>();
            }

            var allLegacyMigrationErrors = new List<Exception>();
            var posDataPath = EnsureAppDataPath(appDataRoot);

            // When old and new folders are the same path, moving files would be pointless.
            if (legacyPosDataPath == posDataPath)
            {
                //пусть будет выполнение на случай если будет миграция в тот же каталог
                return allLegacyMigrationErrors;
            }

            // Each step runs separately so a failure in one still lets the others move their
            // files.
            allLegacyMigrationErrors.AddRange(RunSafe(() => MigrateLegacyTraceLog(Path.Combine(legacyPosDataPath, legacyTraceLogFileName), posDataPath)));
            allLegacyMigrationErrors.AddRange(RunSafe(() => MigrateLegacyLogs(Path.Combine(legacyPosDataPath, LogsDirectoryName), legacyLogsFileNamePrefix, posDataPath)));
            allLegacyMigrationErrors.AddRange(RunSafe(() => MigrateLegacyOverrideConfig(Path.Combine(legacyPosDataPath,  GetOverrideConfigFileName()), posDataPath)));
            allLegacyMigrationErrors.AddRange(RunSafe(() => MigrateUpdateVersionResponseTextFile(Path.Combine(legacyPosDataPath,  UpdateVersionResponseTextFileName), posDataPath)));
            allLegacyMigrationErrors.AddRange(RunSafe(() => MigrateUpdateVersionExecutableFile(Path.Combine(legacyPosDataPath,  UpdateVersionExecutableFileName), posDataPath)));

            return allLegacyMigrationErrors;
        }
    }
}
