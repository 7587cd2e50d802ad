using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Представляет экспортируемый интерфейс логирования идентификаторов организации буферной и программой корзины.
    /// </summary>
    public interface IOrganizationIdsLogger
    {
        /// <summary>
        /// Логгирует идентификатор организации буферной корзины.
        /// </summary>
        /// <param name="orgId">Идентификатор организации буферной корзины.</param>
        void SetOrganizationId(Guid orgId);

        /// <summary>
        /// Логгирует идентификатор организации буферной корзины.
        /// </summary>
        /// <param name="orgId">Идентификатор организации буферной корзины.</param>
        void SetOrganizationId(string orgId);

        /// <summary>
        /// Логгирует crmId.
        /// </summary>
        /// <param name="crmId">'crmId' организации буферной корзины.</param>
        void SetCrmId(string crmId);

        /// <summary>
        /// Логгирует Id организации и crm id.
        /// </summary>
        /// <param name="orgId">Идентификатор организации буферной корзины.</param>
        /// <param name="crmId">Crm id программной корзины.</param>
        void SetOrganizationIds(Guid orgId, string crmId);

        /// <summary>
        /// Логгирует Id организации и crm id.
        /// </summary>
        /// <param name="orgId">Идентификатор организации буферной корзины.</param>
        /// <param name="crmId">Crm id программной корзины.</param>
        void SetOrganizationIds(string orgId, string crmId);
    }
}
