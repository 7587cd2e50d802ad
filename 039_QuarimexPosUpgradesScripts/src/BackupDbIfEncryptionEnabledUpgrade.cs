/*
 * After the schema update, makes a full SQL Server backup of the POS database, but only when the
 * single organization settings row has encryption enabled. It reads the settings in a transaction
 * and builds a timestamped .bak path in the app data folder. It then runs BACKUP DATABASE over its
 * own ADO.NET connection, using the session manager's connection string.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using jalneLio.Common;
using jalneLio.Common.DBManagement;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Upgrades.Scripts
{
  internal sealed class BackupDbIfEncryptionEnabledUpgrade : AbstractPosUpgradeScript
  {
    protected override void UpgradeAfterSchemaUpdated()
    {
      try
      {
        // SingleOrDefault returns null for no rows and throws for more than one. That exception is
        // caught below and only logged.
        var settings = this.CurrentSessionManager.CallTransacted(session => Repositories.OrganizationSettings.GetAll(session).SingleOrDefault());
        if (settings == null)
        {
          this.Log.Info("settings is not found.");
          return;
        }

        if (!settings.EncryptionEnabled)
        {
          this.Log.Info("Encryption is not used.");
          return;
        }

        var backupLocationDir = CommonConstants.GetAppDataLocation("midaRex");
        // The file name includes the current local time in the shared file-name format, so each
        // run normally writes a new file.
        var backupFileName = "midaRexPOS" + "_" + DateTime.Now.ToString(CommonConstants.FileNameDateTimeFormat) + ".bak";
        var backupLocation = backupLocationDir + "\\" + backupFileName;
        // A file with the same name is removed first, because BACKUP DATABASE to an existing file
        // appends to it by default.
        if (File.Exists(backupLocation))
        {
          File.Delete(backupLocation);
        }

        string commandText = "BACKUP DATABASE \"{0}\" TO DISK = @backupLocation";
        commandText = string.Format(commandText, @"midaRexPOS");

        using (var connection = new SqlConnection(this.CurrentSessionManager.ConnectionString))
        {
          using (SqlCommand command = new SqlCommand(commandText, connection))
          {
            // The backup path is passed as a parameter; only the fixed database name is formatted
            // into the command text.
            command.Parameters.AddWithValue("@backupLocation", backupLocation);
            connection.Open();
            command.ExecuteNonQuery();
            this.Log.Info("Database backup successfully complete to \"" + backupLocation + "\"");
          }
        }
      }
      catch (Exception ex)
      {
        // Every failure, including a missing folder or lack of permission, is logged as a warning
        // so the upgrade run continues.
        this.Log.Warn("Cannot backup db", ex);
      }
    }
  }
}
