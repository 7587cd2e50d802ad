/*
 * Declares the read shape of a named JSON system setting and a read-only key/JSON repository of
 * SystemSetting. The repository adds typed access to default values by setting name.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public interface ISystemSetting
    {
        Guid Id { get; }
        string JsonValue { get; }
        string Name { get; }
    }

    public interface ISystemSettingRepository : IKeyJsonValueRepository<SystemSetting>, IReadonlyRepository<SystemSetting>
    {
        /// <summary>
        /// Generic over the requested result type, read by setting name.
        /// </summary>
        T GetDefaultValue<T>(string settingName);
        void SetDefaultValue<TValue>(string name, TValue value);
    }
}
