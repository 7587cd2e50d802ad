using System;
using System.IO;
using System.Threading.Tasks;
using Loyalty.Common.ExternalStorage.Pos;

namespace Loyalty.Common.ExternalStorage.Common
{
    /// <summary>
    /// Клиент для работы с облачным хранилищем
    /// </summary>
    internal interface IStorageProvider
    {
        /// <summary>
        /// Формирует объект запроса на загрузку POS.
        /// </summary>
        /// <param name="containerType">Контейнер файла.</param>
        /// <param name="relativeUrlPath">Путь к файлу на сервере.</param>
        /// <returns>Информация о запросе.</returns>
        PosRequestInfo GetPosUploadInfo(ContainerType containerType, string relativeUrlPath);

        /// <summary>
        /// Сохраняет файл в облачном хранилище.
        /// </summary>
        /// <param name="data">Поток байт в файле.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="mimeType">MIME-тип</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        string SaveFile(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище.
        /// </summary>
        /// <param name="data">Файл для сохранения.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="mimeType">MIME-тип</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        string SaveFile(Stream data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище (асинхронное выполнение).
        /// </summary>
        /// <param name="data">Поток байт в файле.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="mimeType">MIME-тип</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        Task<string> SaveFileAsync(byte[] data, string fileName, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище.
        /// </summary>
        /// <param name="filePath">Путь к файлу.</param>
        /// <param name="mimeType">MIME-тип.</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        string SaveFile(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище (асинхронное выполнение).
        /// </summary>
        /// <param name="filePath">Путь к файлу.</param>
        /// <param name="mimeType">MIME-тип.</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        Task<string> SaveFileAsync(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Удаляет файл из внешнего хранилища.
        /// </summary>
        /// <param name="absoluteUrl">Адрес файла.</param>
        /// <param name="containerType">Контейнер файла.</param>
        void DeleteFile(string absoluteUrl, ContainerType containerType);

        /// <summary>
        /// Удаляет файл из внешнего хранилища (асинхронное выполнение).
        /// </summary>
        /// <param name="absoluteUrl">Адрес файла</param>
        /// <param name="containerType">Контейнер файла.</param>
        Task DeleteFileAsync(string absoluteUrl, ContainerType containerType);
    }
}
