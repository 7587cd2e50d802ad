/*
 * Category entry in a published products hierarchy, holding a required id and name.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductCategoryInfo
	{
		/// <summary>
		/// Both the Guid and the name must be present when read. Code outside the class has to
		/// supply both values, because the parameterless constructor is private.
		/// </summary>
		[DataMember(Name = "id", IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(Name = "name", IsRequired = true)]
		public string Name { get; set; }

		#region Constructors

		// ReSharper disable UnusedMember.Local
		private ProductCategoryInfo()
		{
		}
		// ReSharper restore UnusedMember.Local


		public ProductCategoryInfo(Guid id, string name)
		{
			Id = id;
			Name = name;
		}

		#endregion
	}
}
