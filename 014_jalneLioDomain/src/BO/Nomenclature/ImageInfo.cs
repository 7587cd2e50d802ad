/*
 * Image record with a URL, an upload time and an organization, optionally tied to a hierarchy
 * level or an external id.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Nomenclature
{
	public class ImageInfo : BaseRevisionEntity, ICloneable, IOrganizationLinkedEntity, ICompanyExportEntity
	{
		public ImageInfo()
		{
			UploadDate = SystemTime.Now;
		}

		public ImageInfo(Guid id) : base(id)
		{
			UploadDate = SystemTime.Now;
		}

		public virtual Guid? ExternalId { get; set; }
		public virtual string Url { get; set; }

		public virtual DateTime? UploadDate { get; set; }

		[Obsolete("See NomenclatureImageType.Product")]
		public virtual Guid? ProductId { get; set; }

		public virtual Guid? HierarchyLevelId { get; set; }

		public virtual Organization Organization { get; set; }

		/// <summary>
		/// Returns a new ImageInfo with only Url, UploadDate and Organization copied. The
		/// initializer replaces the fresh UploadDate set by the constructor with this one, and
		/// ExternalId, ProductId and HierarchyLevelId stay null.
		/// </summary>
		public virtual object Clone()
		{
			return new ImageInfo
					   { Url = Url, UploadDate = UploadDate, Organization = Organization };
		}
	}
}
