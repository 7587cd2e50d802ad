/*
 * Fills the shared fields of a transaction push payload from the constructor arguments and gives
 * each new payload a fresh random identifier.
 */
using NotificationService.Contracts.Data.Request.Data;
using System;

namespace jalneLio.Service.Contracts.Data.Push
{
    public class CommonTransactionPushDataDto : TransactionPushDataDto
    {
        public CommonTransactionPushDataDto(Guid organizationId,
            Guid? uocId,
            Guid customerId,
            string notificationType,
            string transactionType,
            string changedOn,
            string subscriptionPassword)
        {
            // Each instance starts with a new random Id. Subclasses that receive an id from the
            // caller overwrite it after this constructor runs.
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
