/*
 * Translates client protocol values between the POS domain enum and two contract enums, one from
 * the POS contracts and one from the server contracts. Each extension method passes its source and
 * target enum types as generic arguments to EnumUtils.Convert and returns what that helper
 * produces.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using ApiClientProtocol = Quarimex.Server.Contracts.Data.ClientProtocol;
using DtoClientProtocol = Quarimex.Pos.Contracts.Data.ClientProtocol;

namespace Quarimex.Pos.Converters {
    public static class ClientProtocolConverter {
        /// <summary>
        /// Converts <see cref="DtoClientProtocol"/> to Bo.
        /// </summary>
        public static ClientProtocol ToBo(this DtoClientProtocol clientProtocol) {
            // The helper decides how a value is matched to the target type; there is no switch or
            // fallback here.
            var result = EnumUtils.Convert<DtoClientProtocol, ClientProtocol>(clientProtocol);
            return result;
        }

        /// <summary>
        /// Converts <see cref="ApiClientProtocol"/> to Bo.
        /// </summary>
        public static ClientProtocol ToBo(this ApiClientProtocol clientProtocol) {
            var result = EnumUtils.Convert<ApiClientProtocol, ClientProtocol>(clientProtocol);
            return result;
        }
        
        /// <summary>
        /// Converts <see cref="ClientProtocol"/> to ApiClientProtocol.
        /// </summary>
        public static ApiClientProtocol ToApiDto(this ClientProtocol clientProtocol) {
            // Domain to server contract direction, the counterpart of the second ToBo overload.
            var result = EnumUtils.Convert<ClientProtocol, ApiClientProtocol>(clientProtocol);
            return result;
        }
        
        /// <summary>
        /// Converts <see cref="ClientProtocol"/> to DtoClientProtocol.
        /// </summary>
        public static DtoClientProtocol ToDto(this ClientProtocol clientProtocol) {
            // Domain to POS contract direction, the counterpart of the first ToBo overload.
            var result = EnumUtils.Convert<ClientProtocol, DtoClientProtocol>(clientProtocol);
            return result;
        }
    }
}
