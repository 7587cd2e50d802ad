/*
 * Size entry tied to a product scale through ProductScaleId; the id, name and scale id are all
 * required when read.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductSizeInfo
	{
		/// <summary>
		/// Public code must pass all three values to the constructor, because the parameterless one
		/// is private.
		/// </summary>
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		[DataMember(Name = "productScaleId", IsRequired = true)]
		public Guid ProductScaleId { get; set; }

		#region Constructors

		// ReSharper disable UnusedMember.Local
		private ProductSizeInfo()
		{
		}
		// ReSharper restore UnusedMember.Local


		public ProductSizeInfo(Guid id, string name, Guid productScaleId)
		{
			Id = id;
			Name = name;
			ProductScaleId = productScaleId;
		}

		#endregion
	}
}
