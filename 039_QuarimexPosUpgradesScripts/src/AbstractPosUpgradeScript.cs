/*
 * Base class for POS upgrade scripts. It adds a helper that resets the import and/or export
 * revision of one ExchangeState row type to -1. The helper checks the requested type code and
 * direction against a fixed table of allowed combinations before building an UPDATE. The class
 * also makes the Quartz session manager unavailable.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.DBManagement;
using NHibernate;
using System.Linq;
using System.Text;
using jalneLio.Common.Domain.DAL;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal abstract class AbstractPosUpgradeScript : AbstractUpgradeScriptWithIndexCreate
  {
    /// <summary>
    /// Flags enum, so All (value 3) means both bits, and HasFlag(All) is true only when both Import
    /// and Export are set.
    /// </summary>
    [Flags]
    protected enum ExchangeDirection
    {
      Import = 1,
      Export = 2,
      All = Import | Export,
    }

    protected static readonly string GuestsExchange = "GST";
    protected static readonly string SettingsExchange = "STG";
    protected static readonly string OperationalExchange = "OPR";
    protected static readonly string OrdersExchange = "ORD";
    protected static readonly string GuestCategoryBindingsExchange = "GCB";
    protected static readonly string UserWalletsExchange = "WB";
    protected static readonly string GuestLoyaltyCounterExchange = "GLC";
    protected static readonly string CertificateExchange = "CER";

    protected void ResetExchangeState(string dtype, ExchangeDirection direction)
    {
      // Rebuilt on every call. This is the only list of accepted codes and the directions each
      // supports. For example, OrdersExchange allows only Export and SettingsExchange only Import.
      var dtypes = new Dictionary<string, ExchangeDirection> {
        {GuestsExchange, ExchangeDirection.All},
        {SettingsExchange, ExchangeDirection.Import },
        {OperationalExchange, ExchangeDirection.All},
        {OrdersExchange, ExchangeDirection.Export },
        { GuestCategoryBindingsExchange, ExchangeDirection.Import}, 
        { UserWalletsExchange, ExchangeDirection.Import}, 
        { GuestLoyaltyCounterExchange, ExchangeDirection.Import}, 
        { CertificateExchange, ExchangeDirection.Import }
      };

      if (!dtypes.Keys.Contains(dtype))
      {
        throw new ArgumentOutOfRangeException("dtype", dtype);
      }

      // HasFlag needs every requested bit to be supported. For example, SettingsExchange is Import
      // (1) and a request for All (3) gives 1 & 3 = 1, not 3, so it throws.
      if (!dtypes[dtype].HasFlag(direction))
      {
        throw new ArgumentException($"Direction {direction} is not supported for dtype = {dtype}.");
      }

      var cols = new List<string> { "dtype" };
      var setters = new StringBuilder();
      // The SET clause depends on the direction. All produces "ImportedRevision =
      // -1,ExportedRevision = -1", with the comma added only when an Import setter already exists.
      if (direction.HasFlag(ExchangeDirection.Import))
      {
        cols.Add("ImportedRevision");
        setters.Append("ImportedRevision = -1");
      }

      if (direction.HasFlag(ExchangeDirection.Export))
      {
        cols.Add("ExportedRevision");
        if (setters.Length > 0)
        {
          setters.Append(",");
        }
        setters.Append("ExportedRevision = -1");
      }

      // The update runs only if ExchangeState has dtype and every revision column being set.
      // Otherwise the call does nothing and raises no error.
      if (this.ColumnsExistAll("ExchangeState", cols.ToArray()))
      {
        // Only the fixed setter text is interpolated into the SQL; dtype is bound as a parameter.
        var queryStr = $"UPDATE [ExchangeState] SET {setters} WHERE [dtype] = :dtype";
        this.CurrentSessionManager.RunTransacted(session => session.CreateSQLQuery(queryStr)
          .SetString("dtype", dtype)
          .ExecuteUpdate());
      }
    }

    protected override ISessionManager QuartzSessionManager
    {
      // Any use of this property throws.
      get { throw new InvalidOperationException("QuartzSessionManager is not available on POS"); }
    }
  }
}
