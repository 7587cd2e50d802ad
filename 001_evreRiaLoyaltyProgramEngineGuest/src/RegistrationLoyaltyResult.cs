/*
 * Carries the registration engine's output: the welcome-bonus and guest-category operations as
 * arrays, plus a trace string that callers may set.
 */
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.GuestRegistration
{
    public class RegistrationLoyaltyResult
    {
        public RegistrationLoyaltyResult(IEnumerable<WelcomeBonusOperation> welcomeBonusOperations, IEnumerable<ChangeGuestCategoryOperation> guestCategoryOperations)
        {
            // Sequences are copied into arrays and a null argument becomes an empty array, so
            // neither property is ever null.
            WelcomeBonusOperations = welcomeBonusOperations?.ToArray() ?? new WelcomeBonusOperation[0];
            GuestCategoryOperations = guestCategoryOperations?.ToArray() ?? new ChangeGuestCategoryOperation[0];
        }

        public WelcomeBonusOperation[] WelcomeBonusOperations { get; }

        public ChangeGuestCategoryOperation[] GuestCategoryOperations { get; }

        public string LoyaltyTrace { get; set; }
    }
}
