/*
 * Serializable settings for the activate-certificate action; they carry no values.
 */
using System;

namespace LoyaltyProgramEngine.Actions
{
    [Serializable]
    public sealed class ActivateCertificateActionSettings : IActionConditionSettings
    {
        public ActivateCertificateActionSettings()
        {
        }
    }
}
