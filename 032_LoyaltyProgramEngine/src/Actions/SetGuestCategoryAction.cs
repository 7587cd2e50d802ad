/*
 * Produces an operation that sets the configured category, and exposes AffectedGuest, the
 * processing hour and the retry period from the settings.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие установки категории гостю или гостевому реферер.
    /// </summary>
    public class SetGuestCategoryAction : BaseSetGuestCategoryAction, IAffectReferrer, ITimetableAction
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
            // This check uses the guest id whatever AffectedGuest says; the referrer id isn't
            // consulted here.
            if (context.GuestId == null)
            {
                return NoOperations;
            }

            if (InternalSettings.CurrentSettings.GuestCategoryId == null)
            {
                return NoOperations;
            }

            // Only the category id goes to the factory, and a null result yields no operations.
            var operation = factory.CreateSetGuestCategoryOperation(InternalSettings.CurrentSettings.GuestCategoryId.Value);
            return operation == null ? NoOperations : new[] { operation };
        }

        /// <summary> Гость, которому установить категорию </summary>
        public AffectedGuest AffectedGuest
        {
            get { return InternalSettings.CurrentSettings.AffectedGuest; }
        }

        /// <summary>
        /// Час, в который будет выдана категория.
        /// </summary>
        public int? ProcessingHour
        {
            // HourOfSet is nullable and has no range check in its settings.
            get { return InternalSettings.CurrentSettings.HourOfSet; }
        }

        public int? RetryPeriod
        {
            get { return InternalSettings.CurrentSettings.RetryPeriod; }
        }
    }
}
