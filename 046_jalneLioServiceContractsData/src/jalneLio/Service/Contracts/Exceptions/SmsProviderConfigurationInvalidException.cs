/*
 * An exception type that carries no extra data.
 */
using System;

namespace jalneLio.Service.Contracts.Exceptions
{
	public class SmsProviderConfigurationInvalidException : Exception
	{
		public SmsProviderConfigurationInvalidException() : base()
		{

		}
	}
}
