
/*
 * Day window before and after the birthday; both ends are inclusive.
 */
namespace LoyaltyProgramEngine.Conditions
{
  public sealed class BirthdayConditionSettings : IActionConditionSettings
  {
    public int DaysBefore { get; set; }
    public int DaysAfter { get; set; }
  }
}
