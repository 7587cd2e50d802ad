/*
 * Raises an ApiException whose Code is the enum value written as its decimal number.
 */
using jalneLio.Common.Exceptions;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    public class MidaRexMobileException : ApiException
    {
        /// <summary>
        /// For a code member whose value is 3, Code becomes "3" rather than the member name.
        /// </summary>
        public MidaRexMobileException(string message, MidaRexMobileExceptionCode code) : base(message)
        {
            Code = code.ToString("D");
        }
    }
}
