/*
 * Bundles an application market product, its application and its CRM product into one contract.
 * The three-argument constructor makes sure none of them is null, while the empty constructor
 * leaves all three null for serializers or later assignment.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket.Ui
{
	[DataContract]
    [ProtoContract]
    public class AppMarketEntities
    {
        /// <summary>
        /// Leaves every property null, so code that reads an instance built this way must check
        /// before use.
        /// </summary>
        public AppMarketEntities()
		{
		}
        /// <summary>
        /// The checks run in argument order, so if several arguments are null, only the first null
        /// one is named in the exception.
        /// </summary>
        public AppMarketEntities( AppMarketProduct appMarketProduct, Application application, CrmProduct crmProduct )
		{
            AppMarketProduct = appMarketProduct ?? throw new ArgumentNullException( nameof( appMarketProduct ) );
            Application = application ?? throw new ArgumentNullException( nameof( application ) );
            CrmProduct = crmProduct ?? throw new ArgumentNullException( nameof( crmProduct ) );
        }

		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
		public AppMarketProduct AppMarketProduct { get; set; }

		[DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
		public Application Application { get; set; }

		[DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
		public CrmProduct CrmProduct { get; set; }
    }
}
