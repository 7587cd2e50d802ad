/*
 * After the schema update, makes an SQL Server backup of the database when the single
 * OrganizationSettings row has encryption enabled. The settings are read in a transaction, and a
 * missing row or disabled encryption only logs and returns. The backup file goes into an
 * application data folder, with the current time formatted into its name, and an existing file of
 * that name is deleted first. The BACKUP statement runs on its own SqlConnection built from the
 * session's connection string. Any exception is logged as a warning and swallowed, so the upgrade
 * carries on.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Data.SqlClient;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using CommonConstants = jalneLio.Common.CommonConstants;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class BackupDbIfEncryptionEnabledUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            try
            {
                // SingleOrDefault throws when more than one settings row exists, and that
                // exception ends in the catch below.
                OrganizationSettings settings = CurrentSessionManager.CallTransacted(session => Repositories.OrganizationSettings.GetAll(session).SingleOrDefault());

                if (settings == null)
                {
                    Log.Info("settings is not found.");
                    return;
                }

                if (!settings.EncryptionEnabled)
                {
                    Log.Info("Encryption is not used.");
                    return;
                }

                string dbBackupPath = AppEnvironment.GetAppDataLocation("midaRex");
                string dbName = "midaRexPOS";
                string fileName = $"{dbBackupPath}\\{dbName}_{DateTime.Now.ToString(CommonConstants.FileNameDateTimeFormat)}.bak";

                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }

                var queryString = @"BACKUP DATABASE ""{0}"" TO DISK = @fileName";
                queryString = string.Format(queryString, dbName);

                using (var connection = new SqlConnection(CurrentSessionManager.ConnectionString))
                using (var command = new SqlCommand(queryString, connection))
                {
                    command.Parameters.AddWithValue("@fileName", fileName);
                    connection.Open();
                    command.ExecuteNonQuery();

                    Log.Info("Database backup successfully complete to \"" + fileName + "\"");
                }
            }
            catch (Exception exc)
            {
                Log.Warn("Cannot backup db", exc);
            }
        }
    }
}
