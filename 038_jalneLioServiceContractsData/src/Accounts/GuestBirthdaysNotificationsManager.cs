using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Accounts
{
	/// <summary>
	/// Holds the manager email that receives notifications about guests' birthdays.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class GuestBirthdaysNotificationsManager
	{
		/// <summary>
		/// Адрес электронной почты менеджера, которому будут оправлятся письма
		/// об именинниках.
		/// </summary>
		[DataMember]
		[ProtoMember(1)]
		public string Email { get; set; }
	}
}
