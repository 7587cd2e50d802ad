using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Read-only view of a loyalty program row, tied to a company through its company id.
    /// </summary>
    public interface ICorporateNutritionOrganization : ICompanyIdLinkedEntity
    {
        /// <summary> Id программы лояльности </summary>
        Guid Id { get; }
        /// <summary> Комментарий </summary>
        string Comment { get; }
        /// <summary> Активна ли программа </summary>
        bool IsActive { get; }
        /// <summary> Использовать для всех организаций </summary>
        bool IsApplyForAllOrganizations { get; }
        /// <summary> Включен ли режим обмена бонусов на скидку </summary>
        bool IsExchangeRateEnabled { get; }
        /// <summary>
        /// Whether push notifications are sent for this program.
        /// </summary>
        bool IsSendPush { get; }
        /// <summary> Название </summary>
        string Name { get; }
        /// <summary> Id организации или сети </summary>
        Guid OrganizationOrNetworkId { get; }
        /// <summary> Id настроек начислений при кормлении бонусами чужой программы лояльности </summary>
        Guid? OriginBonusSettingsId { get; }
        /// <summary> Тип программы лояльности </summary>
        ProgramType ProgramType { get; }
        /// <summary> Id Изначальной настройки push-уведомлений </summary>
        Guid? PushEndpointId { get; }
        /// <summary> Тип пополнения </summary>
        RefillType RefillType { get; }
        /// <summary> Ревизия </summary>
        long Revision { get; }
        /// <summary> Начало обслуживания </summary>
        DateTime ServiceFrom { get; }
        /// <summary> Конец обслуживания </summary>
        DateTime? ServiceTo { get; }
        /// <summary> Тип программы </summary>
        TemplateType TemplateType { get; }
        /// <summary> Оповещение по карте </summary>
        WalletNotificationType WalletNotificationType { get; }
    }
}
