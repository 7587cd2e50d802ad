/*
 * Byte-backed sent-message event kinds; Email takes the value of MessageType.Email, which is 0.
 */
namespace jalneLio.Domain.BO.Crm
{
	public enum MessageSentEventType : byte
	{
		Email = (byte)MessageType.Email,

		AppleWalletPush = 1,

		GooglePayPush = 2
	}
}
