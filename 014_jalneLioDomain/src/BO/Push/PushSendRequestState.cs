/*
 * Plain data holder that pairs an organization id with a count.
 */
using System;

namespace jalneLio.Domain.BO.Push
{
	public class PushSendRequestState
	{
		public Guid OrganizationId { get;set;}
		public int Count { get; set; }
	}
}
