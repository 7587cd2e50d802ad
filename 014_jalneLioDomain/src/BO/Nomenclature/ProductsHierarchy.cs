/*
 * An organization's product hierarchy kept as JSON in two forms, without images and with images,
 * plus an optional upload date.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using System;

namespace jalneLio.Domain.BO.Nomenclature
{
	public class ProductsHierarchy: BaseRevisionEntity, IOrganizationLinkedEntity
	{
		protected ProductsHierarchy()
		{
		}

		public ProductsHierarchy(Organization organization)
		{
			Organization = organization;
		}

		public virtual Organization Organization { get; set; }
		public virtual string HierarchyJson { get; set; }
		public virtual string HierarchyJsonWithImages { get; set; }
		public virtual DateTime? UploadDate { get; set; }
	}
}
