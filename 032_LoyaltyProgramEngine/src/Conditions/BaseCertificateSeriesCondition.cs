/*
 * Base class that ties certificate series conditions to their settings type.
 */
namespace LoyaltyProgramEngine.Conditions
{
  public abstract class BaseCertificateSeriesCondition : BaseCondition<CertificateSeriesConditionSettings>
  {
  }
}
