/*
 * Reports whether an update succeeded, with an error message that is left out of the output when
 * null; nothing ties the message to Success being false.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
	[DataContract(Name = "updateOrderResult")]
	public sealed class UpdateOrderResult
	{
		public UpdateOrderResult(bool success, string errorMessage)
		{
			this.Success = success;
			this.ErrorMessage = errorMessage;
		}

		[DataMember(Name = "success", IsRequired = true)]
		public bool Success
		{
			get;
			set;
		}
        
		[DataMember(Name = "errorMessage", IsRequired = false, EmitDefaultValue = false)]
		public string ErrorMessage
		{
			get;
			set;
		}
	}
}
