/*
 * Byte-backed binding kind; value 0x02 is unassigned between System and Network.
 */
namespace jalneLio.Domain.BO.Sms
{
	public enum BindingType : byte
	{
		None = 0,

		System = 0x01,

		Network = 0x03,

		LegalEntity = 0x04,

		Subscription = 0x05
	}
}
