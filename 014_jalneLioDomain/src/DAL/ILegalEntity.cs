using System;
using Brarovo.Framework.Common.Currency;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Общая сущность для ревизионных сущностей юр. лица,
    /// позволяет обобщить хранение ревизий в репозитории.
    /// </summary>
    public interface ILegalEntity
    {
        /// <summary>
        /// Id юр. лица.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Сущность, содержащая информацию о валюте
        /// </summary>
        ICurrency Currency { get; }

        /// <summary>
        /// Код ISO (трехбуквенный) выбранной валюты
        /// </summary>
        string CurrencyIsoName { get; }

        /// <summary>
        /// Кол-во правильно округляемых знаков после запятой в сумме по умолчанию
        /// </summary>
        int DecimalPartLength { get; }

        /// <summary>
        /// Минимальное возможное значение, которое округляется через округление в процентах
        /// </summary>
        decimal MinimumDenomination { get; }

        /// <summary>
        /// Имя юр. лица.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Ревизия в сервере компании, инкрементируется при каждом изменении юр. лица.
        /// </summary>
        long Revision { get; }

        /// <summary>
        /// Использовать ли для округления в процентах округление, получаемое
        /// из <see cref="MinimumDenomination"/>. В сообщениях не работает, позволяет
        /// "эмулировать" старые версии с бонусной валютой.
        /// </summary>
        bool UseDecimalPartLengthFromMinimumDenomination { get; }
    }
}
