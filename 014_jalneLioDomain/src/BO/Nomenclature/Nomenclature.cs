/*
 * An organization's nomenclature, stored as serialized strings for products, product groups,
 * categories and sizes, with an integer version.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Nomenclature
{
	public class Nomenclature: BaseRevisionEntity, IOrganizationLinkedEntity
	{
		// Ctor for NH
		protected Nomenclature()
		{ }

		public Nomenclature(Organization organization)
		{
			Organization = organization;
			// The public constructor starts Version at 0.
			Version = 0;
		}

		public virtual Organization Organization { get; set; }
		public virtual string SerializedProducts { get; set; }
		public virtual string SerializedProductGroups { get; set; }
		public virtual string SerializedCategories { get; set; }
		public virtual string SerializedSizes { get; set; }
		public virtual int Version { get; set; }
	}
}
