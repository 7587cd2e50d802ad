/*
 * Product sent in a nomenclature upload. The public constructor sets only Id, so every other
 * inherited member keeps its default.
 */
using System;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	[DebuggerDisplay("{Name}")]
	public class ProductUpload : AbstractProductInfo
	{
		// ReSharper disable UnusedMember.Local
		private ProductUpload()
		{
		}
		// ReSharper restore UnusedMember.Local

		public ProductUpload(Guid id)
		{
			Id = id;
		}
	}
}
