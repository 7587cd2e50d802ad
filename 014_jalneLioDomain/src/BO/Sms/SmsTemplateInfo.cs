/*
 * An immutable pair of a use-default flag and a template string, both fixed at construction.
 */
namespace jalneLio.Domain.BO.Sms
{
	public class SmsTemplateInfo
	{
		public bool UseDefault { get; }

		public string Template { get; }

		public SmsTemplateInfo(bool useDefault, string template)
		{
			UseDefault = useDefault;
			Template = template;
		}
	}
}
