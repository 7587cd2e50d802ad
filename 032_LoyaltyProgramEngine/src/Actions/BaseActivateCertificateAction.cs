/*
 * Shared base that binds BaseAction to ActivateCertificateActionSettings for activate-certificate
 * actions.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace LoyaltyProgramEngine.Actions
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public abstract class BaseActivateCertificateAction : BaseAction<ActivateCertificateActionSettings>
    {
        /// <summary>
        /// Ignores the incoming key/value pairs and returns a fresh settings object, since the
        /// settings type has no fields.
        /// </summary>
        protected override ActivateCertificateActionSettings SetSettings(Dictionary<string, string> values)
        {
            return new ActivateCertificateActionSettings();
        }
    }
}
