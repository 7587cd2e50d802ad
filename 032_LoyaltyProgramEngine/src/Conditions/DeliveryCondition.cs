/*
 * Checks the order's delivery against optional masks and a delivery type in a fixed order:
 * marketing source, source key, delivery type, then street, city and region. A null or empty
 * setting skips its check. The first mismatch returns a not-satisfied result naming the actual
 * value and the condition.
 */
using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Helpers;
using jalneLio.Common;
using Brarovo;

namespace LoyaltyProgramEngine.Conditions
{
  public class DeliveryCondition : BaseDeliveryCondition, IOrderCondition
  {
    public IConditionCheckResult CheckCondition( IOrderConditionContext context, MarketingCampaignInfo campaignInfo )
    {
      Delivery delivery = context.Delivery;

      // Without delivery data the condition fails, whatever the settings.
      if( delivery == null )
        return ConditionCheckResult.NotSatisfied.DeliveryIsNull;

      var currentSettings = settings.CurrentSettings;
      if( !string.IsNullOrEmpty(currentSettings.MarketingSourceMask) )
      {
        // A null marketing source is matched as an empty string instead of failing at once; the
        // source key below is handled the same way.
        if( !WildcardHelper.WildcardsMatch( delivery.MarketingSource ?? String.Empty, currentSettings.MarketingSourceMask, false ) )
          return ConditionCheckResult.GetNotSatisfied( "marketingSource={0}, condition={1}", delivery.MarketingSource , currentSettings.MarketingSourceMask );
      }

      if( !string.IsNullOrEmpty( currentSettings.SourceMask ) )
      {
        if( !WildcardHelper.WildcardsMatch( delivery.SourceKey ?? String.Empty, currentSettings.SourceMask, false ) )
          return ConditionCheckResult.GetNotSatisfied( "sourceKey ={0}, condition ={1}", delivery.SourceKey , currentSettings.SourceMask );
      }

      if( currentSettings.DeliveryType != null )
      {
        if( delivery.DeliveryType != settings.CurrentSettings.DeliveryType )
          return ConditionCheckResult.GetNotSatisfied( "deliveryType={0}, condition={1}", delivery.DeliveryType , currentSettings.DeliveryType );
        // A matching self-pickup delivery is satisfied here, which skips the street, city and
        // region masks.
        if( settings.CurrentSettings.DeliveryType == DeliveryType.SelfPickup )
          return ConditionCheckResult.GetSatisfied();
      }

      if( !string.IsNullOrEmpty( currentSettings.StreetMask ) )
      {
        // Unlike the source masks, a missing street fails whenever a street mask is set; city and
        // region follow the same rule.
        if( string.IsNullOrEmpty( delivery.Street ) || !WildcardHelper.WildcardsMatch( delivery.Street, currentSettings.StreetMask, false ) )
          return ConditionCheckResult.GetNotSatisfied( "street={0}, condition={1}", delivery.Street, currentSettings.StreetMask );
      }

      if( !string.IsNullOrEmpty( currentSettings.CityMask ) )
      {
        if( string.IsNullOrEmpty( delivery.City ) || !WildcardHelper.WildcardsMatch( delivery.City, currentSettings.CityMask, false ) )
          return ConditionCheckResult.GetNotSatisfied( "city={0}, condition={1}", delivery.City, currentSettings.CityMask );
      }

      if( !string.IsNullOrEmpty( currentSettings.RegionMask ) )
      {
        if( string.IsNullOrEmpty( delivery.Region ) || !WildcardHelper.WildcardsMatch( delivery.Region, currentSettings.RegionMask, false ) )
          return ConditionCheckResult.GetNotSatisfied( "region={0}, condition={1}", delivery.Region, currentSettings.RegionMask );
      }

      return ConditionCheckResult.GetSatisfied();
    }
  }
}
