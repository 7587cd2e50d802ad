using System;

using jalneLio.Common.Domain.BO.DB;

using JetBrains.Annotations;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.RmsExchange
{
	/// <summary>
	/// Протокол работы синхронизаций rms для конкретной версии redPillServer-а
	/// </summary>
	public class RmsExchangeProtocol : BaseRevisionEntity, IOrganizationLinkedEntity
	{
		protected RmsExchangeProtocol()
		{
		}

		/// <summary>
		/// Stores the protocol version agreed for one organization and one exchange type.
		/// </summary>
		public RmsExchangeProtocol(Organization organization, RmsExchangeType exchangeType, int version)
		{
			Organization = organization;
			ExchangeType = exchangeType;
			Version = version;
		}

		/// <summary>
		/// Ссылка на организацию
		/// </summary>
		public virtual Organization Organization
		{
			get;
			protected set;
		}

		/// <summary>
		/// Тип обмена
		/// </summary>
		public virtual RmsExchangeType ExchangeType
		{
			get;
			set;
		}

		/// <summary>
		/// Версия протокола
		/// </summary>
		public virtual int Version
		{
			get;
			set;
		}
	}
}
