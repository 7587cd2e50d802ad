/*
 * Builds a push-notification payload from organization, customer, notification and transaction
 * details. It fills the properties inherited from TransactionPushDataDto and gives each new
 * instance a fresh random Id.
 */
using System;
using NotificationService.Contracts.Data.Request.Data;

namespace jalneLio.Service.Contracts.Data.Push
{
	public class CommonTransactionPushDataDto : TransactionPushDataDto
	{
		public CommonTransactionPushDataDto(Guid organizationId, Guid? uocId, Guid customerId, string notificationType, string transactionType,
			string changedOn, string subscriptionPassword)
		{
			// Subclasses that take an id from the caller overwrite this value after this
			// constructor has run.
			Id = Guid.NewGuid();
			OrganizationId = organizationId;
			UocId = uocId;
			CustomerId = customerId;
			NotificationType = notificationType;
			TransactionType = transactionType;
			ChangedOn = changedOn;
			SubscriptionPassword = subscriptionPassword;
		}
	}
}
