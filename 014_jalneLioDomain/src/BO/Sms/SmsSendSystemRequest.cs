/*
 * An SMS send request with no linked transaction or subscription, built by CreateSystemRequest.
 */
using System;

namespace jalneLio.Domain.BO.Sms
{
	[Serializable]
	public class SmsSendSystemRequest : SmsSendRequest
	{
		public SmsSendSystemRequest() { }
	}
}
