namespace Loyalty.Common.ExternalStorage
{
    /// <summary>
    /// Типы хранилищ
    /// </summary>
    public enum ContainerType
    {
        /// <summary>
        /// Картинки для номенклартуры
        /// </summary>
        Nomenclature,
        /// <summary>
        /// Произвольные картинки
        /// </summary>
        Images,
        /// <summary>
        /// Отчеты 
        /// </summary>
        Reports,
        /// <summary>
        /// Логи с POS-клиентов
        /// </summary>
        PosLogs,
        /// <summary>
        /// Базы данных POS
        /// </summary>
        PosDb,
        /// <summary>
        /// Документы и вложения
        /// </summary>
        Documents
    }
}
