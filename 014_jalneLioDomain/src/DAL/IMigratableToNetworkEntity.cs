using JetBrains.Annotations;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// An entity that belongs to an organization and can be rebound to a network.
	/// </summary>
	[PublicAPI]
	public interface IMigratableToNetworkEntity : BO.IOrganizationAndNetworkLinkedEntity
	{
		/// <summary>
		/// Позволяет преобразовать сущность, созданную в рамках одной организации,
		/// в сущность, используемую в сети.
		/// </summary>
		/// <param name="network">Сеть</param>
		void MigrateToNetwork([NotNull] BO.Network network);
	}
}
