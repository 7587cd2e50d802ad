using System;
using System.IO;
using System.Threading.Tasks;
using jalneLio.Common.Enums.ExternalStorage;
using Loyalty.Common.ExternalStorage.AmazonS3;
using Loyalty.Common.ExternalStorage.Pos;
using Loyalty.Common.ExternalStorage.Common;

namespace Loyalty.Common.ExternalStorage
{
    /// <summary>
    /// Внешнее хранилище
    /// </summary>
    public interface IExternalStorageProvider
        : IDisposable
    {
        #region POS

        /// <summary>
        /// Формирует объект запроса на загрузку POS.
        /// </summary>
        /// <param name="containerType">Контейнер файла.</param>
        /// <param name="posStorageProviderTypes">Информация по провайдеру хранилища, ключам доступа</param>
        /// <param name="uploadId">Идентификатор выгрузки.</param>
        /// <returns>Информация о запросе.</returns>
        PosRequestInfo GetPosUploadInfo(ContainerType containerType, ExternalStorageProviderTypes posStorageProviderTypes, Guid uploadId);

        #endregion

        #region Управление файлами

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
        /// <param name="filePath">Путь к файлу</param>
        /// <param name="mimeType">MIME-тип</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        string SaveFile(string filePath, string mimeType, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище (асинхронное выполнение).
        /// </summary>
        /// <param name="filePath">Путь к файлу</param>
        /// <param name="mimeType">MIME-тип</param>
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

        #endregion
    }

    /// <summary>
    /// Внешнее хранилище, с поддержкой изображений
    /// </summary>
    public interface IImageExternalStorageProvider
    {
        /// <summary>
        /// Сохраняет файл в облачном хранилище.
        /// </summary>
        /// <param name="imageData">Файл для сохранения.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        string SaveImage(byte[] imageData, string fileName, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Сохраняет файл в облачном хранилище (асинхронное выполнение).
        /// </summary>
        /// <param name="imageData">Файл для сохранения.</param>
        /// <param name="fileName">Имя файла.</param>
        /// <param name="containerType">Тип контейнера для файла.</param>
        /// <param name="deleteAfter">После какого срока времени файла его нужно удалить?</param>
        /// <returns>URL-адрес для доступа к файлу.</returns>
        Task<string> SaveImageAsync(byte[] imageData, string fileName, ContainerType containerType, TimeSpan? deleteAfter = null);

        /// <summary>
        /// Удаляет файл из внешнего хранилища.
        /// </summary>
        /// <param name="absoluteUrl">Адрес файла.</param>
        /// <param name="containerType">Контейнер файла.</param>
        void DeleteImage(string absoluteUrl, ContainerType containerType);

        /// <summary>
        /// Удаляет файл из внешнего хранилища (асинхронное выполнение).
        /// </summary>
        /// <param name="absoluteUrl">Адрес файла</param>
        /// <param name="containerType">Контейнер файла.</param>
        Task DeleteImageAsync(string absoluteUrl, ContainerType containerType);
    }
}
