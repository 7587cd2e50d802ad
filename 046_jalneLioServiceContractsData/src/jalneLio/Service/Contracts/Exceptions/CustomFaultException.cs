/*
 * An abstract exception base that holds a separate error message and front message.
 */
using System;

namespace jalneLio.Service.Contracts.Exceptions
{
	public abstract class CustomFaultException : Exception
	{
		/// <summary>
		/// Protected, so only derived types can create one.
		/// </summary>
		protected CustomFaultException()
		{

		}

		public string ErrorMessage { get; set; }

		public string FrontMessage { get; set; }
	}
}
