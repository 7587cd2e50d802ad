/*
 * Serializable combo settings that override the base size scale and groups.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context.Action;
using Newtonsoft.Json;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.ExternalCombo;

namespace LoyaltyProgramEngine.Actions
{
    [Serializable]
    public sealed class ComboActionSettings : BaseComboActionSettings
    {
        public override ComboSizeScale SizeScale { get; set; }

        /// <summary>
        /// Groups starts as an empty ComboGroup list, so a fresh instance has no null groups until
        /// a setter assigns another value.
        /// </summary>
        public override IEnumerable<IComboGroup> Groups { get; set; } = new List<ComboGroup>();
    }
}
