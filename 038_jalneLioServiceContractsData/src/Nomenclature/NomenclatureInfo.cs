using System;
using System.Runtime.Serialization;
using ProtoBuf;
using Brarovo.Framework.Common;
using jalneLio.Service.Contracts.Api.Data.Nomenclature;

namespace jalneLio.Service.Contracts.Data.Nomenclature
{
	/// <summary>
	/// Realisation of <see cref="IProductInfo"/> interface for possibly unsafe usages (returned by ASP.NET API, SQL, etc.)
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class NomenclatureInfo : IProductInfo
	{
		/// <summary>
		/// Parameterless constructor for serializers, which create the object before filling its
		/// members.
		/// </summary>
		private NomenclatureInfo()
		{
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		public NomenclatureInfo(
			string name,
			string code,
			NomenclatureInfoType type,
			NomenclatureWarningType warningType,
			Guid id,
			Guid? categoryId,
			Guid? productScaleId,
			bool isDeleted)
		{
			Name = name;
			Code = code;
			Type = type;
			WarningType = warningType;
			Id = id;
			CategoryId = categoryId;
			ProductScaleId = productScaleId;
			IsDeleted = isDeleted;
		}

		/// <summary>
		/// Продуктовое название
		/// </summary>
		[DataMember(IsRequired = true, Name = "name")]
		[ProtoMember(1, IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Категория из гиерархии категорий блюд.
		/// Для категорий поле остается <see langword="null"/>
		/// </summary>
		public string Category { get; set; }

		/// <summary>
		/// Код мерчанта
		/// </summary>
		[DataMember(IsRequired = true, Name = "code")]
		[ProtoMember(2, IsRequired = true)]
		public string Code { get; set; }

		/// <summary>
		/// Тип номенклатуры (продукт, категория или размер)
		/// </summary>
		[DataMember(IsRequired = true, Name = "type")]
		[ProtoMember(3, IsRequired = true)]
		public NomenclatureInfoType Type { get; set; }

		/// <summary>
		/// Warning about missing mapping (has internal code, but has no mapping)
		/// or existing mapping (mapping remains while code for item was deleted).
		/// Exists only if the item has warning, otherwise <see langword="null"/> 
		/// </summary>
		[DataMember(IsRequired = false, Name = "warning")]
		[ProtoMember(4, IsRequired = false)]
		public NomenclatureWarningType WarningType { get; set; }

		/// <summary>
		/// Id in DB
		/// </summary>
		[DataMember(IsRequired = true, Name = "id")]
		[ProtoMember(5, IsRequired = true)]
		public Guid Id { get; set; }

		/// <summary>
		/// Id of category in DB (empty for category item)
		/// </summary>
		[DataMember(IsRequired = false, Name = "categoryId")]
		[ProtoMember(6, IsRequired = false)]
		public Guid? CategoryId { get; set; }

		/// <summary>
		/// Id of product scale in DB (empty for categories and sizes)
		/// </summary>
		[DataMember(IsRequired = false, Name = "productScaleId")]
		[ProtoMember(7, IsRequired = false)]
		public Guid? ProductScaleId { get; set; }

		/// <summary>
		/// Display name: name with code for products, plain name for categories and sizes
		/// </summary>
		[ProtoIgnore]
		public string DisplayName =>
			Type.NotIn(NomenclatureInfoType.Category, NomenclatureInfoType.Size)
				? $"{Name} ({Code})"
				: Name;

		/// <summary>
		/// Whether this item deleted or not
		/// </summary>
		[ProtoIgnore]
		public bool IsDeleted { get; set; }

		/// <inheritdoc />
		public override bool Equals(object obj)
		{
			// Only NomenclatureInfo instances, including subclasses, can compare equal.
			if (!(obj is NomenclatureInfo that))
			{
				return false;
			}

			// Fast reject. Equal objects always hash equally because the same fields feed both
			// methods, so a mismatch proves inequality.
			if (GetHashCode() != that.GetHashCode())
			{
				return false;
			}

			// Category is not compared and not hashed, so items differing only in Category are
			// equal. IsDeleted is compared even though it is excluded from protobuf.
			return string.Equals(Name, that.Name)
			       && Code == that.Code
			       && Type == that.Type
			       && WarningType == that.WarningType
			       && Id == that.Id
			       && CategoryId == that.CategoryId
			       && ProductScaleId == that.ProductScaleId
			       && IsDeleted == that.IsDeleted;
		}

		/// <inheritdoc />
		public override int GetHashCode() =>
			((Name ?? string.Empty).GetHashCode() * 7) +
			((Code ?? string.Empty).GetHashCode() * 11) +
			(Type.GetHashCode() * 13) +
			(WarningType.GetHashCode() * 17) +
			(Id.GetHashCode() * 19) +
			(CategoryId.GetHashCode() * 23) +
			(ProductScaleId.GetHashCode() * 29) +
			(IsDeleted.GetHashCode() * 31);

		/// <inheritdoc />
		public override string ToString() => $"{Name} ({Code})";
	}
}
