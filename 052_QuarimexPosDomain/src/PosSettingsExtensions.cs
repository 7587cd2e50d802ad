/*
 * Reports true only when the MQ protocol, host, login and password are non-blank and a port value
 * is present.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;

namespace Quarimex.Pos.Domain
{
	public static class PosSettingsExtensions
	{
		public static bool HasMqSettings(this PosSettings posSettings)
		{
			return !posSettings.MqProtocol.IsNullOrWhiteSpace()
				&& !posSettings.MqHost.IsNullOrWhiteSpace()
				&& posSettings.MqPort.HasValue
				&& !posSettings.MqLogin.IsNullOrWhiteSpace()
				&& !posSettings.MqPassword.IsNullOrWhiteSpace();
		}
	}
}
