/*
 * Converts the POS client type enum between its domain form and the POS contract and server
 * contract forms, each through EnumUtils.Convert. The domain type sits in the middle: both
 * contract forms come in with ToBo, and it goes out with ToApiDto to the server form or ToDto to
 * the POS form.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using QuarimexPosClientType = Quarimex.Pos.Domain.BO.PosClientType;
using QuarimexPosPosClientType = Quarimex.Pos.Contracts.Data.PosClientType;
using QuarimexServerPosClientType = Quarimex.Server.Contracts.Data.PosClientType;

namespace Quarimex.Pos.Converters
{
	public static class PosClientTypeConverter
	{
		/// <summary>
		/// Moving from one contract form to the other takes two steps through the domain type, for
		/// example ToBo on the server value and then ToDto.
		/// </summary>
		public static QuarimexPosClientType ToBo(this QuarimexPosPosClientType clientType)
		{
			return EnumUtils.Convert<QuarimexPosPosClientType, QuarimexPosClientType>(clientType);
		}

		public static QuarimexPosClientType ToBo(this QuarimexServerPosClientType clientType)
		{
			return EnumUtils.Convert<QuarimexServerPosClientType, QuarimexPosClientType>(clientType);
		}

		public static QuarimexServerPosClientType ToApiDto(this QuarimexPosClientType clientType)
		{
			return EnumUtils.Convert<QuarimexPosClientType, QuarimexServerPosClientType>(clientType);
		}

		public static QuarimexPosPosClientType ToDto(this QuarimexPosClientType clientType)
		{
			return EnumUtils.Convert<QuarimexPosClientType, QuarimexPosPosClientType>(clientType);
		}
	}
}
