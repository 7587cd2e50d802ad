/*
 * Builds the server sync program from a POS contract program, copying Id, activity, name, service
 * dates, comment and converted type. Every other constructor argument is a constant.
 */
using System;

using jalneLio.Common.Enums;

namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using Program = Quarimex.Pos.Contracts.Data.Program;

 public static class ExternalProgramConverter
 {
  public static Server.Contracts.Data.Synchronize.Settings.Program ToSyncDto(this Program program)
  {
   return new Server.Contracts.Data.Synchronize.Settings.Program(program.Id, program.IsActive, false, program.Name, program.ServiceFromDate,
    program.ServiceToDate, program.Comment, program.ProgramType.ToDto(), false, false, default(Guid?), RefillType.Unspecified, WalletNotificationType.None);
  }
 }
}
