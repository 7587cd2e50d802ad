using System;

namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using ProgramType_Contract = Quarimex.Pos.Contracts.Data.ProgramType;
 using ProgramType_API = jalneLio.Common.Enums.ProgramType;

 public static class ProgramTypeConverter
 {
  /// <summary>
  /// Maps the program type by name, case by case.
  /// </summary>
  public static ProgramType_API ToDto(this ProgramType_Contract programType)
  {
   switch (programType)
   {
    case ProgramType_Contract.LoyaltyProgram:
     return ProgramType_API.LoyaltyProgram;
    case ProgramType_Contract.SalesControlProgram:
     return ProgramType_API.SalesControlProgram;
    case ProgramType_Contract.AdvertisingCampaign:
     return ProgramType_API.AdvertisingCampaign;
    case ProgramType_Contract.DiscountProgram:
     return ProgramType_API.DiscountProgram;
    case ProgramType_Contract.MarketingCampaign:
     return ProgramType_API.MarketingCampaign;
   }

   // Any value without a case, including one added later, throws instead of being mapped by its
   // number.
   throw new ArgumentOutOfRangeException(nameof(programType), programType, null);
  }
 }
}
