/*
 * Describes a customer address for serialization. All members are optional, so any of them can be
 * missing from the payload and then keeps its default value: null for strings and nullable Guids,
 * and false for IsMain. Street and region can be sent either as names or as obsolete Guid
 * references.
 */
using System;

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Customers
{
	/// <summary>
	/// The contract name is Address rather than CustomerAddress, so serialized type names use
	/// Address; renaming the class does not change the wire format, but changing this Name does.
	/// </summary>
	[DataContract( Name = "Address" )]
	public class CustomerAddress
	{
		/// <summary>
		/// When the field is absent it defaults to false, so an address counts as main only when
		/// this is sent as true.
		/// </summary>
		[DataMember( Name = "isMain", IsRequired = false )]
		public bool IsMain { get; set; }

		[DataMember( Name = "house", IsRequired = false )]
		public string House { get; set; }

		[DataMember( Name = "building", IsRequired = false )]
		public string Building { get; set; }

		[DataMember( Name = "flat", IsRequired = false )]
		public string Flat { get; set; }

		[DataMember( Name = "entrance", IsRequired = false )]
		public string Entrance { get; set; }

		[DataMember( Name = "floor", IsRequired = false )]
		public string Floor { get; set; }

		[DataMember( Name = "doorphone", IsRequired = false )]
		public string Doorphone { get; set; }

		[DataMember( Name = "additionalInfo", IsRequired = false )]
		public string AdditionalInfo { get; set; }

		/// <summary>
		/// Улица
		/// </summary>
		[Obsolete( "С версии RMS 4.1 улицы присылаются в виде строки" )]
		[DataMember( Name = "streetId", IsRequired = false )]
		public Guid? StreetId { get; set; }

		/// <summary>
		/// Наименование (имя) улицы
		/// </summary>
		[DataMember( Name = "streetName", IsRequired = false )]
		public string StreetName { get; set; }

		/// <summary>
		/// Наименование (имя) города
		/// </summary>
		[DataMember( Name = "cityName", IsRequired = false )]
		public string CityName { get; set; }

		/// <summary>
		/// Связанный на улице код из общероссийский классификатор улиц
		/// </summary>
		[DataMember( Name = "streetClassifierId", IsRequired = false )]
		public string StreetClassifierId { get; set; }

		/// <summary>
		/// Регион
		/// </summary>
		[Obsolete( "С версии RMS 4.1 регионы присылаются в виде строки" )]
		[DataMember( Name = "regionId", IsRequired = false )]
		public Guid? RegionId { get; set; }

		/// <summary>
		///  Наименование региона
		/// </summary>
		[DataMember( Name = "regionName", IsRequired = false )]
		public string RegionName { get; set; }

		/// <summary>
		/// Индекс
		/// </summary>
		[DataMember( Name = "index", IsRequired = false )]
		public string Index { get; set; }

		/// <summary>
		/// Public parameterless constructor that the serializer and callers use, with every member
		/// left at its default.
		/// </summary>
		public CustomerAddress()
		{
		}
	}
}
