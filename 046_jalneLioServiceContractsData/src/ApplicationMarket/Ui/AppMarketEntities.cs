/*
 * Groups a market product, its application and its CRM product into one serializable unit.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
    [DataContract]
    public class AppMarketEntities
    {
        /// <summary>
        /// Leaves all three members null, unlike the checked constructor below.
        /// </summary>
        public AppMarketEntities()
        {
        }

        public AppMarketEntities(AppMarketProduct appMarketProduct, Application application, CrmProduct crmProduct)
        {
            // Arguments are checked in order, so the first null among them throws
            // ArgumentNullException naming that parameter.
            AppMarketProduct = appMarketProduct ?? throw new ArgumentNullException(nameof(appMarketProduct));
            Application = application ?? throw new ArgumentNullException(nameof(application));
            CrmProduct = crmProduct ?? throw new ArgumentNullException(nameof(crmProduct));
        }

        [DataMember(IsRequired = true)]
        public AppMarketProduct AppMarketProduct { get; set; }

        [DataMember(IsRequired = true)]
        public Application Application { get; set; }

        [DataMember(IsRequired = true)]
        public CrmProduct CrmProduct { get; set; }
    }
}
