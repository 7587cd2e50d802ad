/*
 * Product entry in a published hierarchy, extending AbstractProductInfo with tree placement, a
 * warning type and an images placeholder. The placeholder stays null until UpdateLevelInfo fills
 * it from a level id.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Common;

using Newtonsoft.Json;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
	[DataContract]
	public class ProductInfo : AbstractProductInfo
	{
		[DataMember(Name = "images", IsRequired = false)]
		[JsonConverter(typeof(ArrayAsStringJsonConverter))]
		public string ImagesPlaceHolder { get; private set; }

		/// <summary>
		/// This class never assigns the value, so it holds whatever deserialization supplied, or
		/// the enum default.
		/// </summary>
		[DataMember(Name = "warningType", IsRequired = false)]
		public NomenclatureWarningType WarningType { get; private set; }

		/// <summary>
		/// Formats NomenclatureConstants.ImagePlaceholderFormat with the level id; calling it again
		/// replaces the earlier value.
		/// </summary>
		public void UpdateLevelInfo(Guid levelId)
		{
			ImagesPlaceHolder = string.Format(NomenclatureConstants.ImagePlaceholderFormat, levelId);
		}

		[DataMember(Name = "parentGroup")]
		public Guid? ParentGroup { get; set; }

		[DataMember(Name = "order")]
		public int Order { get; set; }

		[DataMember(Name = "isIncludedInMenu")]
		public bool IsIncludedInMenu { get; set; }
	}
}
