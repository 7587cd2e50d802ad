/*
 * Carries out commands sent by the biz server, applying each one to the POS state, the database,
 * the settings or the file system. ProcessServerCommands walks the commands in order. Commands
 * that change state continue the loop, while upload, version update, exchange-state reset and
 * order recreation return their own response at once and end the walk. Each command that continues
 * the loop raises KnownCommandsRevision when it carries a newer revision. Database work goes
 * through the session manager's transactions. The version update downloads an installer and runs
 * it directly, or through the troubleshooter when it is signed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using midaRex.Pos.Synchronization.FileUpload;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using NHibernate;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;

namespace midaRex.Pos.Synchronization.Services
{
    public class CommandsProcessor
    {
        private readonly ISessionManager sessionManager;
        private readonly UniformSynchronizeService synchronizeService;
        /// <summary>
        /// Name passed to TroubleshooterCaller when a signed installer must be run.
        /// </summary>
        private readonly string troubleshooterPipeName;
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly PosSettingsManager posSettingsManager;

        /// <summary>
        /// The dependencies are only stored here; nothing is called until ProcessServerCommands.
        /// </summary>
        public CommandsProcessor(ISessionManager sessionManager, UniformSynchronizeService synchronizeService, string troubleshooterPipeName,
            IVendorSpecificFactory vendorSpecificFactory, PosSettingsManager posSettingsManager)
        {
            this.sessionManager = sessionManager;
            this.synchronizeService = synchronizeService;
            this.troubleshooterPipeName = troubleshooterPipeName;
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.posSettingsManager = posSettingsManager;
        }

        public CommandsResponse ProcessServerCommands(IEnumerable<ServerCommand> serverCommands, PosServerState posState)
        {
            foreach (var command in serverCommands)
            {
                ServerCommandType commandType;
                // Enum.TryParse matches the type by name or numeric text. Anything else is logged
                // and skipped without touching KnownCommandsRevision.
                if (!Enum.TryParse(command.Type, out commandType))
                {
                    Log.WarnFormat("Command with message=[{0}] and unknown command type [{1}] was received from biz server. Command was skipped.", command.Message, command.Type);
                    continue;
                }

                switch (commandType)
                {
                    case ServerCommandType.DisableSynchronization:
                        // AbstractSynchronizeService.Synchronize reads this flag, so services
                        // sharing this state refuse to run once it is cleared.
                        posState.IsSynchronizationEnabled = false;
                        Log.Warn("Biz server disable synchronization with message [" + command.Message + "].");
                        break;
                    case ServerCommandType.RecreateDatabase:
                        var recreateDbMessage = "Biz server requested DB recreation with message '" + command.Message + "'.";
                        Log.Warn(recreateDbMessage);
                        // Synchronize(true) runs on a long-running task, so this loop does not
                        // wait for it. That task queues on the services' shared lock, and its
                        // AfterSynchronization cleans the database and exits the process.
                        Task.Factory.StartLong(() => synchronizeService.Synchronize(true));
                        break;
                    case ServerCommandType.RecreatePosId:
                        ChangePosId(posState, command);
                        break;
                    case ServerCommandType.UploadLogs:
                        // Returning here ends the loop: later commands in the batch are not
                        // processed, and neither this command's revision nor theirs is recorded.
                        // The same holds for every case below that returns.
                        return UploadLogs(command);
                    case ServerCommandType.SwitchToServiceMode:
                        // Accepted with no action; only its revision is recorded below.
                        break;
                    case ServerCommandType.UpdateVersion:
                        return UpdateVersion(posState, command);
                    case ServerCommandType.UploadDatabase:
                        return UploadDatabase(command);
                    case ServerCommandType.ResetLogicalTime:
                        return ResetExchangeState(command);
                    case ServerCommandType.RecreateDeletedOrders:
                        return RecreateDeletedOrders();
                    case ServerCommandType.UseSettingsFromMain:
                        UseSettingsFromMain(command);
                        break;
                    default:
                        Log.Error("Command with message [" + command.Message + "] and command type [" + command.Type +
                                  "] was received from biz server, but has no processor. Command was skipped.");
                        break;
                }

                // The known revision only moves forward, and null revisions are ignored. For
                // example, with 4 known, commands with revisions 5 then 3 leave it at 5.
                if (command.Revision != null && command.Revision > posState.KnownCommandsRevision)
                {
                    posState.KnownCommandsRevision = command.Revision.Value;
                }
            }

            // Reached when every command continued the loop, and also for an empty list.
            return CommandsResponse.Create();
        }

        private void ChangePosId(PosServerState posState, ServerCommand command)
        {
            // In one transaction, the only non-deleted DBVersion row is removed and re-added with
            // a fresh Guid, which becomes the new PosId. Single throws if there is no such row or
            // more than one.
            var newPosId = sessionManager.CallTransacted(session =>
            {
                var dbVersion = Repositories.DBVersion
                    .GetAll(session)
                    .Single(dbVer => !dbVer.IsDeleted);
                Repositories.DBVersion.Remove(session, dbVersion);
                dbVersion.Id = Guid.NewGuid();
                Repositories.DBVersion.Add(session, dbVersion);

                var organizationSettings = OrganizationSettingsManager.GetSettings(session);
                // In SyncVisitedGuests mode, every guest is linked to this POS inside a bulk
                // wrapper when the id changes.
                if (organizationSettings.PosSyncMode == PosSyncMode.SyncVisitedGuests)
                {
                    using (Log.LogExecutionTime
                        ("Adding all guests to the GuestToPosLink table because PosId change was requested for pos with SyncVisitedGuests sync mode."))
                    using (HibernateUtil.GetBulkWrapper(session))
                    {
                        Repositories.GuestToPosLink.AddAllGuests(session);
                    };
                }

                return dbVersion.Id;
            });

            // The state is re-initialised only after the transaction returns. It keeps every other
            // value and swaps in the new PosId.
            posState.Init(Version.Parse(posState.AssemblyVersion), newPosId, posState.SessionId,
                posState.BizDomainToSync, posState.BizPortToSync, posState.IsHttpSyncPermitted, posState.CrmId,
                posState.ResyncIntervalInSeconds);

            Log.WarnFormat("Biz server requested PosId recreation with message {0}.", command.Message);
        }

        private static CommandsResponse UploadLogs(ServerCommand command)
        {
            var service = new LogFilesUploadService();

            // Only LogFileUploadException becomes an error response; other exceptions leave
            // ProcessServerCommands.
            try
            {
                return CommandsResponse.Create(service.Upload(command.CommandParametersJson.FromJson<UploadLogsParameters>()));
            }
            catch (LogFileUploadException e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }
        }

        private CommandsResponse UploadDatabase(ServerCommand command)
        {
            // The backup is taken through the vendor's database initializer. As with log uploads,
            // only LogFileUploadException is turned into an error response.
            var service = new DatabaseUploadService(vendorSpecificFactory.GetDbInitializer());

            try
            {
                return CommandsResponse.Create(service.Upload(command.CommandParametersJson.FromJson<UploadDatabaseParameters>()));
            }
            catch (LogFileUploadException e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }
        }

        private CommandsResponse ResetExchangeState(ServerCommand command)
        {
            // Any failure, including unreadable parameters JSON, becomes an error response instead
            // of propagating.
            try
            {
                return sessionManager.CallTransacted(session =>
                {
                    var resetParameters = command.CommandParametersJson.FromJson<ResetExchangeStateParameters>();
                    Log.Warn($"Biz server requested reset exchange state with parameters {resetParameters.ResetType}");

                    // ResetType is a flag set, so one command can request several resets at once.
                    var resetImport = CommandHasResetParameter(resetParameters, ResetExchangeStateType.ImporModifiedRevisionOnServer);
                    var resetExport = CommandHasResetParameter(resetParameters, ResetExchangeStateType.ExportModifiedRevisionOnServer);

                    // Every exchange state is updated, even when neither flag applies to it. The
                    // cast limits the ExportedRevision step to TwoWayExchangeState rows.
                    foreach (var exchangeState in Repositories.ExchangeState.GetAll(session))
                    {
                        if (resetImport)
                        {
                            var exchangeStateImportExport = exchangeState as TwoWayExchangeState;
                            if (exchangeStateImportExport != null)
                            {
                                exchangeStateImportExport.ExportedRevision = -1;
                            }
                        }

                        if (resetExport)
                        {
                            exchangeState.ImportedRevision = -1;
                        }

                        Repositories.ExchangeState.Update(session, exchangeState);
                    }

                    // Transaction exchange states are reset in the same transaction, so all the
                    // resets commit together.
                    if (CommandHasResetParameter(resetParameters, ResetExchangeStateType.OrderExchangeStateOnService))
                    {
                        Repositories.TransactionExchangeState.ResetAll(session);
                    }

                    return CommandsResponse.Create();
                });
            }
            catch (Exception e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }
        }

        private CommandsResponse RecreateDeletedOrders()
        {
            try
            {
                // Any exception from the repository call or from the transaction is returned as an
                // error response.
                return sessionManager.CallTransacted(session =>
                {
                    Repositories.Transaction.RecreateDeletedOrdersForNotSentTransactions(session);
                    return CommandsResponse.Create();
                });
            }
            catch (Exception e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }
        }

        private void UseSettingsFromMain(ServerCommand command)
        {
            posSettingsManager.ApplyCommand(command);
        }

        /// <summary>
        /// Tests a flag by bitwise AND. With ResetType holding A|B, checking A or B gives a
        /// non-zero result and so true, while a flag outside the set gives zero.
        /// </summary>
        public static bool CommandHasResetParameter(ResetExchangeStateParameters resetParameters, ResetExchangeStateType checkedParameter)
        {
            return (resetParameters.ResetType & checkedParameter) > 0;
        }

        private CommandsResponse UpdateVersion(PosServerState posState, ServerCommand command)
        {
            // A POS that is already current gets an error response, and nothing is downloaded.
            if (posState.IsLastVersion)
            {
                Log.Debug("Pos is already last version.");
                return CommandsResponse.CreateError("Pos is already last version.", CommandsResponse.CommandsErrorType.CommandProcessorError);
            }

            var parameters = command.CommandParametersJson.FromJson<UpdateVersionParameters>();
            // The installer always lands at UpdateVersion.exe under the app data folder. An old
            // copy is deleted first, and failing to delete it stops the update.
            var filePath = Path.Combine(CommonConstants.GetAppDataLocation("midaRex"), "UpdateVersion.exe");
            if (File.Exists(filePath)){
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception e)
                {
                    Log.Error("Cannot delete file " + filePath, e);
                    return CommandsResponse.CreateError("Failed to delete old installer file." + e, CommandsResponse.CommandsErrorType.CommandProcessorError);
                }
            }

            try
            {
                var client = new WebClient();
                client.DownloadFile(new Uri(parameters.InstallerDownloadLink), filePath);
            }
            catch (Exception e)
            {
                Log.Error("Cannot donwload file from " + parameters.InstallerDownloadLink + " to " + filePath, e);
                return CommandsResponse.CreateError("Failed to download installer file." + e, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }

            // When a response queue is given, its name and the PosId are written, separated by a
            // space, to the response queue file before the installer runs.
            if (!parameters.ResponseQueue.IsNullOrWhiteSpace())
            {
                File.WriteAllText(CommonConstants.UpdateVersionResponseQueueFileName, parameters.ResponseQueue + " " + posState.PosId);
            }

            // An unsigned installer is started directly, and this thread blocks until it exits.
            // Any non-zero exit code is reported as an error.
            if (parameters.InstallerSignature.IsNullOrEmpty())
            {
                Log.Debug("PosInstaller does not have a signature.");
                var p = parameters.CommandLineParameters != null ? Process.Start(filePath, parameters.CommandLineParameters) : Process.Start(filePath);
                p.WaitForExit();

                if (p.ExitCode != 0)
                {
                    return CommandsResponse.CreateError("Pos failed to update with code: " + p.ExitCode, CommandsResponse.CommandsErrorType.CommandProcessorError);
                }

                return CommandsResponse.Create();
            }

            Log.Debug("PosInstaller has signature.");
            try
            {
                // A signed installer is run by the troubleshooter, which gets the file path, the
                // signature and the command line. An unreachable troubleshooter, a non-success
                // result or any exception here becomes an error response.
                using (var troubleshooter = new TroubleshooterCaller(troubleshooterPipeName))
                {
                    if (!troubleshooter.IsAlive())
                    {
                        return CommandsResponse.CreateError("Troubleshooter is unavailable", CommandsResponse.CommandsErrorType.CommandProcessorError);
                    }

                    var runResult = troubleshooter.RunApplication(filePath, parameters.InstallerSignature, parameters.CommandLineParameters);
                    if (runResult.ExecutionResult != RunApplicationResult.ExecuteApplicationResult.Success)
                    {
                        return CommandsResponse.CreateError("Troubleshooter failed running installer with status: " + runResult,
                                                           CommandsResponse.CommandsErrorType.CommandProcessorError);
                    }

                    return CommandsResponse.Create();
                }
            }
            catch (Exception e)
            {
                Log.Error("Call to troubleshooter service failed.", e);
                return CommandsResponse.CreateError("Call to troubleshooter service failed: " + e, CommandsResponse.CommandsErrorType.CommandProcessorError);
            }
        }

        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CommandsProcessor));
    }
}
