/*
 * Builds the operations that credit a fixed bonus sum to the guest's wallet when a cheque action
 * fires, using the current settings that the base action holds. GetOperations registers the wallet
 * top-up on the context and returns only the follow-up operations built from it. The remaining
 * members expose the settings' notification, webhook and cheque texts to the rest of the engine.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// The settings accessors below read InternalSettings.CurrentSettings on every call instead of
    /// keeping their own copy.
    /// </summary>
    public class AdditionalBonusFixedSumAction : BaseAdditionalBonusFixedSumAction, IChequeAction, IAction, IAffectReferrer,
                                                 ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
    {
        public bool ChangesOrderSum => false;

        /// <summary>
        /// Order matters here. The top-up is created first and registered through
        /// context.AddOperation. Only then is it passed to the campaign-info update and to the
        /// optional notification and webhook builders, which all take it as input. The top-up
        /// itself is not in the returned list.
        /// </summary>
        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            // A missing wallet id throws. A missing guest or a top-up the factory declines to
            // build both return the shared empty collection instead.
            if (!factory.WalletId.HasValue)
            {
                throw new ArgumentNullException(nameof(factory.WalletId));
            }

            var guest = context.Guest;
            if (guest == null)
            {
                return NoOperations;
            }
            var settings = InternalSettings.CurrentSettings;
            var addSumOperation = factory.CreateAddMoneyInWalletOperation(settings.BonusValue,
                                                                          settings.MaxSupplementsPerDay,
                                                                          settings.Notifications, settings.Push);
            if (addSumOperation == null)
            {
                return NoOperations;
            }

            var walletId = factory.WalletId.Value;
            context.GetWalletInfo(walletId);

            context.AddOperation(addSumOperation);

            var operationsList = new List<BaseOperation>
            {
                factory.UpdateMarketingCampaignInfo(addSumOperation)
            };

            // Notification and webhook operations are each optional and depend on the settings.
            // Builder results that come back null are kept out of the list by AddIfNotNull.
            if (settings.CanSendCustomNotification())
            {
                operationsList.AddIfNotNull(ActionHelper.GetSendCustomNotificationOperation(this, context, factory,
                                                                                            settings, addSumOperation));
            }
            if (settings.CanSendCustomWebHook())
            {
                operationsList.AddIfNotNull(ActionHelper.GetSendCustomWebHookOperation(this, context, factory, settings,
                                                                                       addSumOperation));
            }

            return operationsList;
        }

        #region AffectOnGuest

        public Conditions.AffectedGuest AffectedGuest => InternalSettings.CurrentSettings.AffectedGuest;

        #endregion

        #region SendSMS

        public string GetSmsTemplate()
        {
            return InternalSettings.CurrentSettings.Notifications?.Text;
        }

        #endregion

        #region SendWebHook

        /// <summary>
        /// Null when no Push settings are configured.
        /// </summary>
        public Guid? SubscriptionId => InternalSettings.CurrentSettings.Push?.SubscriptionId;

        public string GetWebHookTemplate()
        {
            return InternalSettings.CurrentSettings.Push?.Text;
        }

        #endregion

        #region SendCustomNotification

        /// <summary>
        /// Returns the same Notifications text as GetSmsTemplate.
        /// </summary>
        public string GetRazorTemplate()
        {
            return InternalSettings.CurrentSettings.Notifications?.Text;
        }

        #endregion

        #region SendChequeFragment

        public string GetGuestChequeTemplate()
        {
            return InternalSettings.CurrentSettings.ChequeText;
        }

        /// <summary>
        /// Anonymous guests get no cheque fragment from this action.
        /// </summary>
        public string GetAnonymousChequeTemplate()
        {
            return null;
        }

        #endregion
    }
}
