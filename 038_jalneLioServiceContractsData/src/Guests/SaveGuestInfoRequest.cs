/*
 * Immutable request to save a guest record along with organization, culture, change source, acting
 * user and an optional category list. Categories are not serialized directly. They go through a
 * private wrapper field so that null and empty lists stay distinct across both serializers.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
	[DataContract]
	[ProtoContract]
	public sealed class SaveGuestInfoRequest
	{
		private SaveGuestInfoRequest()
		{
		}

		public SaveGuestInfoRequest(DaldeZaPrivateGuestInfo guestInfo, Guid organizationOrNetworkId, string userName, GuestCategory[] categories, string culture, SourceOfChange sourceOfChange)
		{
			GuestInfo = guestInfo;
			OrganizationOrNetworkId = organizationOrNetworkId;
			UserName = userName;
			// Null categories produce no wrapper, so Categories reads back null. An empty array
			// still gets a wrapper, so a reader sees an empty array instead.
			categoriesWrapper = categories == null ? null : new GuestCategoriesProtobufWrapper(categories);
			Culture = culture;
			SourceOfChange = sourceOfChange;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public DaldeZaPrivateGuestInfo GuestInfo { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }

		[DataMember]
		[ProtoMember(3)]
		private GuestCategoriesProtobufWrapper categoriesWrapper;

		/// <summary>
		/// Read-only view with no setter, so categories can only be set through the public
		/// constructor.
		/// </summary>
		[IgnoreDataMember]
		[ProtoIgnore]
		public GuestCategory[] Categories => categoriesWrapper?.Categories;

		[DataMember]
		[ProtoMember(4)]
		public string Culture { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public SourceOfChange SourceOfChange { get; private set; }
		
		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }

		[DataContract]
		[ProtoContract]
		private sealed class GuestCategoriesProtobufWrapper
		{
			/// <summary>
			/// Used by deserializers. Protobuf-net omits empty repeated fields, and starting from
			/// an empty array makes a wrapper without that field still yield an empty Categories
			/// rather than null.
			/// </summary>
			private GuestCategoriesProtobufWrapper()
			{
				Categories = Array.Empty<GuestCategory>();
			}

			public GuestCategoriesProtobufWrapper(GuestCategory[] categories)
			{
				Categories = categories;
			}

			[DataMember(IsRequired = true)]
			[ProtoMember(1, IsRequired = true)]
			public GuestCategory[] Categories { get; private set; }
		}
	}
}
