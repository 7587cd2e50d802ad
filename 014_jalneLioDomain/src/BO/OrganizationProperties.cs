namespace jalneLio.Domain.BO
{
    #region Using Directives


    using Common.Domain;
    using Common.Domain.BO.DB;

    using DAL;

    #endregion

    /// <summary>
    /// Revisioned per-company settings for confirmation SMS and transport. TransportUrl is excluded
    /// from the company export.
    /// </summary>
    public class OrganizationProperties : BaseRevisionEntity, IOrganizationProperties, ICompanyExportEntity
    {
        #region Properties

        /// <summary>
        /// Содержимое смс с подтверждением.
        /// </summary>
        /// <value>Содержит ключи [Parameters].</value>
        public virtual string ConfirmationSmsTemplate { get; set; }

        /// <summary>
        /// Признак того, что организация работает с программами, которые предусматривают ограничения для одного гостя на период дня.
        /// </summary>
        public virtual bool HasDailyLimitPrograms { get; set; }

        /// <summary> Признак того, что используется шаблон смс для подтверждения *НЕ* из базы, а взятый из кода. </summary>
        public virtual bool UseDefaultConfirmationSmsTemplate { get; set; }

        /// <summary>
        /// Транспортный URL, по которому надо строить транспортный шлюз.
        /// </summary>
        [CompanyExportIgnore]
        public virtual string TransportUrl { get; set; }

        #endregion
    }
}
