/*
 * Checks the order's certificate against a set of series ids, following the configured presence
 * type. A missing certificate fails for every presence type, so the OrEmpty variants accept a
 * certificate without a series, not the absence of a certificate. Each case returns the shared
 * satisfied result or a not-satisfied result naming the configured series and the certificate's
 * number and series.
 */
using System;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;

namespace LoyaltyProgramEngine.Conditions
{
  public class CertificateSeriesCondition : BaseCertificateSeriesCondition, IOrderCondition
  {
    /// <summary>
    /// Unlike the base default, this condition supports split bills.
    /// </summary>
    public override bool SupportsSplitBill => true;

    public IConditionCheckResult CheckCondition( IOrderConditionContext context, MarketingCampaignInfo campaignInfo )
    {
      var certificate = context.Certificate;
      if( certificate == null )
        return ConditionCheckResult.NotSatisfied.NoCertificate;

      var certificateSeriesId = certificate.SeriesId;
      var settings = this.settings.CurrentSettings;

      switch( settings.PresenceType )
      {
        // Requires a series that is in the set. A certificate without a series fails, and with the
        // default empty set every certificate fails.
        case CertificateSeriesPresenceType.ExactSet:
          if( certificateSeriesId.HasValue && settings.SeriesIds.Contains( certificateSeriesId.Value ) )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied(
            "Certificate from series {0} is not present in context. Certificate {1} there.",
            settings.SeriesIds.AsString(), $"number={certificate.Number}/seriesId={certificateSeriesId}" );

        // Same as ExactSet, except that a certificate without a series also passes.
        case CertificateSeriesPresenceType.ExactSetOrEmpty:
          if( !certificateSeriesId.HasValue || settings.SeriesIds.Contains( certificateSeriesId.Value ) )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied(
            "Certificate from series {0} is not present in context. Certificate {1} there.",
            settings.SeriesIds.AsString(), $"number={certificate.Number}/seriesId={certificateSeriesId}" );

        // Requires a series outside the set; a certificate without a series fails.
        case CertificateSeriesPresenceType.NotInSet:
          if( certificateSeriesId.HasValue && !settings.SeriesIds.Contains( certificateSeriesId.Value ) )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied(
            "Certificate from series {0} shouldn't present in context. Certificate {1} there.",
            settings.SeriesIds.AsString(), $"number={certificate.Number}/seriesId={certificateSeriesId}" );

        // Passes unless the certificate's series is in the set.
        case CertificateSeriesPresenceType.NotInSetOrEmpty:
          if( !certificateSeriesId.HasValue || !settings.SeriesIds.Contains( certificateSeriesId.Value ) )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied(
            "Certificate from series {0} shouldn't present in context. Certificate {1} there.",
            settings.SeriesIds.AsString(), $"number={certificate.Number}/seriesId={certificateSeriesId}" );

        // Passes only for a certificate with no series and ignores SeriesIds.
        case CertificateSeriesPresenceType.NoSeries:
          if( !certificateSeriesId.HasValue )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied( "Certificate shouldn't have series. Certificate {0} there.",
            $"number={certificate.Number}/seriesId={certificateSeriesId}" );

        // Passes for any series. The message leaves seriesId blank because it is known to be
        // absent.
        case CertificateSeriesPresenceType.AnyNotEmpty:
          if( certificateSeriesId.HasValue )
            return ConditionCheckResult.GetSatisfied();
          return ConditionCheckResult.GetNotSatisfied( "Certificate should have series. Certificate {0} there.",
            "number=" + certificate.Number + "/seriesId=" );

        default:
          throw new ArgumentOutOfRangeException( nameof( settings.PresenceType ), settings.PresenceType, "Not supported PresenceType" );
      }
    }
  }
}
