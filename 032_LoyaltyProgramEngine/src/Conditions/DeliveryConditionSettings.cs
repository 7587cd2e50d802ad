/*
 * Delivery condition settings held as public fields; a null or empty field disables its check.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Conditions
{
  public sealed class DeliveryConditionSettings : IActionConditionSettings
  {
    public LoyaltyProgramEngine.Context.DeliveryType? DeliveryType = null;
    public string SourceMask;
    public string MarketingSourceMask;
    public string RegionMask;
    public string StreetMask;
    public string CityMask;

    /// <summary>
    /// Builds a new list on each access, in this fixed order, with null entries for unset masks.
    /// </summary>
    public List< string > AllMasks => new List< string >( 5 ) { SourceMask , MarketingSourceMask , RegionMask , StreetMask , CityMask };
  }
}
