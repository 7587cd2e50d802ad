using System.Collections.Generic;

namespace jalneLio.Common
{
    /// <summary>Служит для передачи дополнительных параметров в методы, требующие передачи настроек и окружения.</summary>
    public interface IPropertiesProvider
    {
        /// <summary>Свойства, которые можно получить.Возможки изменение.</summary>
        IDictionary<string, string> GetProperties();
    }
}
