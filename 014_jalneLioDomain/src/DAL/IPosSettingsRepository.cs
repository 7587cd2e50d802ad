using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.DaldeZa.PosSettings;
using jalneLio.Domain.BO.Monitoring;
using PosSettings = jalneLio.Domain.BO.DaldeZa.PosSettings.PosSettings;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Settings can belong to a POS, an organization or a network.
	/// </summary>
	public interface IPosSettingsRepository : IRepository<PosSettings>
	{
		/// <summary>
		/// Получает из базы настройки POS
		/// </summary>
		/// <param name="posId">Идентификатор POS, для которого получаются настройки</param>
		/// <param name="organizationId">Идентификатор организации, с которой связан POS</param>
		/// <param name="networkId">»дентификатор сети</param>
		/// <returns>Настройки для POS</returns>
		PosSettings TryGet(ISession session, Guid? posId, Guid? organizationId, Guid? networkId = null);

		/// <summary>
		/// ¬озвращает словарь, в котором ключ Ч это идентификатор POS, а значение Ч используетс€ ли синхронизаци€ по HTTP дл€ упакованных POS
		/// Ёто используетс€ только на пакетность
		/// </summary>
		IReadOnlyDictionary<Guid, bool> GetUseHttpSync(ISession session, ICollection<PosServerState> posServerStates);
		/// <summary>
		/// All POS settings stored for the organization.
		/// </summary>
		IList<PosSettings> GetByOrganization(ISession session, Organization organization);
		/// <summary>
		/// All POS settings stored for the network.
		/// </summary>
		IList<PosSettings> GetByNetwork(ISession session, Network network);
		/// <summary>
		/// Removes every POS settings record of the organization; nothing in this contract restores
		/// them.
		/// </summary>
		void DeleteAllInOrganization(ISession session, Organization organization);
		/// <summary>
		/// Network counterpart of DeleteAllInOrganization.
		/// </summary>
		void DeleteAllInNetwork(ISession session, Network network);
	}
}
