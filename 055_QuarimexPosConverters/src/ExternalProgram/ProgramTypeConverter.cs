/*
 * Maps each of the five POS contract program types to the program type enum of the same name.
 */
using System;

namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using ProgramType_Contract = Quarimex.Pos.Contracts.Data.ProgramType;
 using ProgramType_API = jalneLio.Common.Enums.ProgramType;

 public static class ProgramTypeConverter
 {
  public static ProgramType_API ToDto(this ProgramType_Contract programType)
  {
   switch (programType)
   {
    case ProgramType_Contract.Money:
     return ProgramType_API.Money;
    case ProgramType_Contract.Bonus:
     return ProgramType_API.Bonus;
    case ProgramType_Contract.Product:
     return ProgramType_API.Product;
    case ProgramType_Contract.Discount:
     return ProgramType_API.Discount;
    case ProgramType_Contract.Certificate:
     return ProgramType_API.Certificate;
   }

   // Any value outside the five handled cases, such as an undefined cast integer, throws
   // ArgumentOutOfRangeException carrying the value.
   throw new ArgumentOutOfRangeException(nameof(programType), programType, null);
  }
 }
}
