using System;

namespace jalneLio.Common.Enums.ExternalStorage
{
    /// <summary>
    /// Внешние хранилища файлов. Флаги: терминал сообщает набор хранилищ, в которые умеет выгружать.
    /// </summary>
    [Flags]
    public enum ExternalStorageProviderTypes
    {
        Selectel = 1,
        AmazonS3 = 2,
    }
}
