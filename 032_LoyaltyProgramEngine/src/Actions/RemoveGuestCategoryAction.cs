/*
 * Produces an operation that removes the configured category from either the guest or the guest's
 * referrer. It also exposes the processing hour and retry period that scheduled runs read.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие снятия категории с гостя или гостевого реферера.
    /// </summary>
    public class RemoveGuestCategoryAction : BaseRemoveGuestCategoryAction, IAffectReferrer, ITimetableAction
    {
        public bool ChangesOrderSum
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool SupportsSplitBill
        {
            get { return true; }
        }

        public IEnumerable<BaseOperation> GetOperations(IGuestContext context, OperationFactory factory)
        {
            // Any AffectedGuest value other than Guest selects the referrer id.
            Guid? guestId = InternalSettings.CurrentSettings.AffectedGuest == AffectedGuest.Guest
                                ? context.GuestId
                                : context.ReferrerId;

            // Without a target guest, or later without a configured category, the action produces
            // nothing.
            if (guestId == null)
            {
                return NoOperations;
            }

            if (InternalSettings.CurrentSettings.GuestCategoryId == null)
            {
                return NoOperations;
            }

            context.Log.InfoFormat("RemoveGuestCategory user: {0}, category: {1}", guestId, InternalSettings.CurrentSettings.GuestCategoryId);
            // Only the category id is passed to the factory. guestId serves just the early exit
            // and the log line above.
            var operation = factory.CreateRemoveGuestCategoryOperation(InternalSettings.CurrentSettings.GuestCategoryId.Value);
            // A null operation from the factory also yields an empty result.
            return operation == null ? NoOperations : new[] { operation };
        }

        /// <summary> Гость, с которого снять категорию </summary>
        public AffectedGuest AffectedGuest
        {
            get { return InternalSettings.CurrentSettings.AffectedGuest; }
        }

        /// <summary>
        /// Час, в который будет снята категория.
        /// </summary>
        public int? ProcessingHour
        {
            // HourOfRemove is nullable and has no range check in its settings, so this may be null
            // or any integer.
            get { return InternalSettings.CurrentSettings.HourOfRemove; }
        }

        public int? RetryPeriod
        {
            get { return InternalSettings.CurrentSettings.RetryPeriod; }
        }
    }
}
