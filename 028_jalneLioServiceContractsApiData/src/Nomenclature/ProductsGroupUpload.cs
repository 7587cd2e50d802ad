/*
 * Group sent in an upload; the public constructor sets only Id, and all other inherited members
 * keep their defaults.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductsGroupUpload : AbstractProductTreeEntityInfo
	{
		// ReSharper disable UnusedMember.Local
		private ProductsGroupUpload()
		{
		}
		// ReSharper restore UnusedMember.Local

		public ProductsGroupUpload(Guid id)
		{
			Id = id;
		}
	}
}
