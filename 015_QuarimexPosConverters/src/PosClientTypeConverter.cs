/*
 * Converts client type enums between the domain model and both the POS and the server contracts,
 * in both directions, by delegating to the generic Convert extension.
 */
using jalneLio.Common;

namespace Quarimex.Pos.Converters
{
    public static class PosClientTypeConverter
    {
        public static Domain.BO.PosClientType ToBo(this Contracts.Data.PosClientType clientType)
        {
            // The first generic argument names the source enum and the second names the target.
            return clientType.Convert<Contracts.Data.PosClientType, Domain.BO.PosClientType>();
        }
        public static Domain.BO.PosClientType ToBo(this Server.Contracts.Data.PosClientType clientType)
        {
            return clientType.Convert<Server.Contracts.Data.PosClientType, Domain.BO.PosClientType>();
        }

        public static Server.Contracts.Data.PosClientType ToApiDto(this Domain.BO.PosClientType clientType)
        {
            return clientType.Convert<Domain.BO.PosClientType, Server.Contracts.Data.PosClientType>();
        }

        public static Contracts.Data.PosClientType ToDto(this Domain.BO.PosClientType clientType)
        {
            return clientType.Convert<Domain.BO.PosClientType, Contracts.Data.PosClientType>();
        }
    }
}
