using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using NHibernate.Criterion;

namespace jalneLio.Domain.BO
{
	/// <summary>
	///	Магнитная карта
	/// </summary>
	public class MagnetCard : BaseRevisionEntity, IEvreRiaCompanyEntity, IMainToPosSyncedEntity
	{
		protected MagnetCard()
		{
		}

		/// <summary>
		/// Создает новую магнитную карту и привязывает к указанному объекту с личной информацией
		/// </summary>
		public MagnetCard( string track, SpecificLoginInfo specificLoginInfo, MagnetCardType type )
		{
			Track = track;
			SpecificLoginInfo = specificLoginInfo;
			SpecificLoginInfoId = specificLoginInfo.Id;
			// Card takes the company of its owner; CompanyId is stored separately and must be kept
			// in step, as MigrateToCompany does.
			Company = specificLoginInfo.Company;
			CompanyId = Company.Id;
			Type = type;
		}

		/// <summary>
		/// Создает новую магнитную карту и привязывает к указанному объекту с личной информацией
		/// </summary>
		public MagnetCard( string track, string number, SpecificLoginInfo specificLoginInfo, MagnetCardType type )
			: this( track, specificLoginInfo, type )
		{
			Number = number;
		}

		public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }

		public virtual Guid SpecificLoginInfoId { get; set; }

		/// <summary>
		/// Код читаемый автоматом, преобразованный для любой из раскладок. Буквы заглавные
		/// </summary>
		public virtual string Track { get; set; }

		/// <summary>
		/// Код, прочитанный с клавиатуры
		/// </summary>
		public virtual string Number { get; set; }

		/// <summary>
		/// Возвращает или задает значение, определяющее дату, после которой карта удаляется
		/// </summary>
		/// <remarks>Если значение не определено, то карта действует постоянно</remarks>
		public virtual DateTime? ValidToDate { get; set; }

		public virtual MagnetCardType Type { get; protected set; }

		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		/// <summary>
		/// Projection of the owning SpecificLoginInfo for criteria queries on cards.
		/// </summary>
		public static readonly IProjection SliProjection = NHibernate.Criterion.Projections.Property<MagnetCard>( mc => mc.SpecificLoginInfo );

		public virtual bool IsDeleted { get; set; }

		[CompanyExportIgnore( "Not exists in db." )]
		public virtual DateTime? WhenDeleted { get; set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Updates both Company and CompanyId; changing only one leaves them inconsistent.
		/// </summary>
		public virtual void MigrateToCompany( Company company )
		{
			Company = company;
			CompanyId = company.Id;
		}

		/// <summary>
		/// Reassigns the card to the network-level guest; the company is left unchanged.
		/// </summary>
		public virtual void MoveToNetwork( SpecificLoginInfo newSpecificLoginInfo )
		{
			SpecificLoginInfo = newSpecificLoginInfo;
			SpecificLoginInfoId = newSpecificLoginInfo.Id;
		}

		[CompanyExportIgnore]
		public virtual Guid AuditableEntityId => Id;
	}
}
