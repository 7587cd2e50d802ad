/*
 * Settings for the certificate series condition. The defaults, ExactSet with an empty series set,
 * make every certificate fail until series are added.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Conditions
{
  public sealed class CertificateSeriesConditionSettings : IActionConditionSettings
  {
    public CertificateSeriesConditionSettings()
    {
      PresenceType = CertificateSeriesPresenceType.ExactSet;
      SeriesIds = new HashSet< Guid >();
    }

    public CertificateSeriesPresenceType PresenceType { get; set; }
    public ISet< Guid > SeriesIds { get; private set; }
  }
}
