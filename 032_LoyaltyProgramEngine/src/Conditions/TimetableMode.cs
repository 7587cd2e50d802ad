/*
 * Recurrence modes for a timetable, numbered 0 to 3.
 */
namespace LoyaltyProgramEngine.Conditions
{
    public enum TimetableMode
    {
        Daily = 0,

        Weekly,

        Monthly,

        Annually
    }
}
