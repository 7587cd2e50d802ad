/*
 * Confirmed record of a push message sent to a guest, holding the text, the expiry time and an
 * optional subscription id, all set once by the constructor.
 * SendPushTransactionUnconfirmed.GetConfirmed builds it and passes its PushEndpointId as the
 * subscription id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class SendPushTransaction : Transaction
    {
        protected SendPushTransaction()
        {
        }

        public SendPushTransaction(Guest guest, Guid? subscriptionId, string pushText, DateTimeOffset pushDieTime,
            DateTimeOffset createdOn, Guid? terminalGroupId)
            : base(createdOn, terminalGroupId)
        {
            Guest = guest;
            SubscriptionId = subscriptionId;
            PushText = pushText;
            PushDieTime = pushDieTime;
        }

        public virtual string PushText { get; protected set; }
        public virtual DateTimeOffset PushDieTime { get; protected set; }
        public virtual Guid? SubscriptionId { get; protected set; }
    }
}
