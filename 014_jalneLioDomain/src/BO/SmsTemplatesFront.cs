using jalneLio.Common.Domain.BO.DB;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	/// <summary>
	/// SMS text placed before and after the confirmation content, one set per culture name.
	/// </summary>
	public class SmsTemplatesFront : BaseRevisionEntity
	{
		public virtual string CultureName { get; set;}

		public virtual string ConfirmationSmsPrefix { get; set;}

		public virtual string ConfirmationSmsSuffix { get; set;}
	}
}
