using System.Linq.Expressions;

using JetBrains.Annotations;

using Newtonsoft.Json;

namespace jalneLio.Domain.BO.Push
{
	/// <summary>
	/// Запрос на отправку сообщения FirebaseMessaging доверителям клиента
	/// с указанным телефоном и доверительной организацией
	/// </summary>
	public class PushSendLegalEntityRequest : PushSendRequest
	{
	}
}
