/*
 * Products group entry in a published hierarchy, with a parent group, an order and a menu flag.
 * Its images value is computed from Id on every read.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common;

using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductsGroupInfo : AbstractProductTreeEntityInfo
	{
		// ReSharper disable UnusedMember.Local
		private ProductsGroupInfo()
		{
		}
		// ReSharper restore UnusedMember.Local

		public ProductsGroupInfo(Guid id)
		{
			Id = id;
		}

		[DataMember(Name = "images", IsRequired = false)]
		[JsonConverter(typeof(ArrayAsStringJsonConverter))]
		public string ImagesPlaceHolder
		{
			// Yields "Images_" followed by Id in the default Guid format; the empty setter
			// discards any value that is read back in.
			get { return string.Format("Images_{0}", Id); }
			private set { }
		}

		[DataMember(Name = "parentGroup", IsRequired = false)]
		public Guid? ParentGroup { get; set; }

		/// <summary>
		/// Unlike in ProductInfo, the order and the menu flag are both required here.
		/// </summary>
		[DataMember(Name = "order", IsRequired = true)]
		public int Order { get; set; }

		[DataMember(Name = "isIncludedInMenu", IsRequired = true)]
		public bool IsIncludedInMenu { get; set; }
	}
}
