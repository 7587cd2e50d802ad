/*
 * Applies the commands the server sends to this POS, one at a time and in the order received.
 * ProcessServerCommands parses each command's type and dispatches it. Some commands only change
 * the shared PosServerState, and some start a synchronization through the injected
 * UniformSynchronizeService. The upload, update, reset and order recreation commands build a
 * CommandsResponse and return it at once, which ends the loop. For the other commands whose type
 * parses, the highest revision seen is stored in the POS state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.ExchangeState;
using Quarimex.Pos.Synchronization.Services;
using Quarimex.Server.Contracts.Data.Synchronize.PosToMain;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands;
using Quarimex.Server.Contracts.Data.Synchronize.ServerCommands.Parameters;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using midaRex.Pos.Synchronization.FileUpload;
using Loyalty.Common.ExternalStorage.Pos;
using CommonServiceLocator;
using NHibernate;
using PosSyncMode = Quarimex.Pos.Domain.BO.PosSyncMode;

namespace midaRex.Pos.Synchronization.Services
{
    public class CommandsProcessor
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CommandsProcessor));
        private readonly ISessionManager sessionManager;
        private readonly IDbVersionRepository dbVersionRepository;
        private readonly UniformSynchronizeService synchronizeService;
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly PosSettingsManager posSettingsManager;

        public CommandsProcessor(
            ISessionManager sessionManager,
            IDbVersionRepository dbVersionRepository,
            UniformSynchronizeService synchronizeService,
            IVendorSpecificFactory vendorSpecificFactory,
            PosSettingsManager posSettingsManager)
        {
            this.sessionManager = sessionManager;
            this.dbVersionRepository = dbVersionRepository;
            this.synchronizeService = synchronizeService;
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.posSettingsManager = posSettingsManager;
        }

        /// <summary>
        /// Returns the response of the first command that produces one and leaves any later
        /// commands unprocessed. If every command is handled in place, a response built with no
        /// arguments is returned after the loop.
        /// </summary>
        public CommandsResponse ProcessServerCommands(IEnumerable<ServerCommand> serverCommands, PosServerState posState, CancellationToken cancellationToken=default(CancellationToken))
        {
            foreach (var command in serverCommands)
            {
                // Checked before each command, so a cancellation stops the loop between commands
                // with an OperationCanceledException rather than inside one.
                cancellationToken.ThrowIfCancellationRequested();

                ServerCommandType type;
                // A type name that matches no member is logged and skipped with continue, so its
                // revision is not stored. Enum.TryParse also accepts numeric text, which can yield
                // a value with no case below and fall into default.
                if (!Enum.TryParse(command.Type, out type))
                {
                    Log.WarnFormat("Command with message=[{0}] and unknown command type [{1}] was received from server. Command was skipped as not supported.", command.Message, command.Type);
                    continue;
                }
                switch (type)
                {
                    case ServerCommandType.DisableSync:
                        // Only flips the flag in the shared state. By default
                        // AbstractSynchronizeService.Synchronize reads this flag through
                        // IsSynchronizationEnabled and refuses later passes.
                        posState.IsSynchronizationEnabled = false;
                        Log.Warn($"Biz server disable synchronization with message [{command.Message}].");
                        break;
                    case ServerCommandType.RequestDatabaseRecreation:
                        string logString = $"Biz server requested DB recreation with message '{command.Message}'.";
                        Log.Warn(logString);
                        // Started on a long-running task that is not awaited, so the loop moves on
                        // at once. The pass waits for the synchronization lock and, because
                        // needRecreateDb is true, ends with AfterSynchronization cleaning the
                        // database and asking for a restart.
                        Task.Factory.StartLong(() => synchronizeService.Synchronize(true));
                        break;
                    case ServerCommandType.ChangePosId:
                        ChangePosId(posState, command);
                        break;
                    case ServerCommandType.UploadLog:
                        // This case and the next four return, so the rest of the command list and
                        // the revision update below are skipped.
                        return UploadLogs(command);
                    case ServerCommandType.UpdateVersion:
                        return UpdateVersion(posState, command);
                    case ServerCommandType.UploadDatabase:
                        return UploadDatabase(command);
                    case ServerCommandType.ResetExchangeState:
                        return ResetExchangeState(command);
                    case ServerCommandType.RecreateDeletedOrders:
                        return RecreateDeletedOrders();
                    case ServerCommandType.UseSettingsFromMain:
                        UseSettingsFromMain(command);
                        break;
                    case ServerCommandType.EchoCommand:
                        // there is nothing to do here
                        break;
                    case ServerCommandType.ForceSync:
                        // Runs a whole pass synchronously on this thread before the next command
                        // is looked at.
                        ForceSync(command, cancellationToken);
                        break;
                    case ServerCommandType.ApplyRmqCredentials:
                        ApplyRmqCredentials(command);
                        break;
                    case ServerCommandType.SetDirectReply:
                        SetDirectReply(command, posState);
                        break;

                    // Reached by a parsed value that has no case here. The command is skipped, but
                    // its revision is still stored below.
                    default:
                        Log.Error($"Command with message [{command.Message}] and command type [{command.Type}] was received from biz server, but has no processor. Command was skipped.");
                        break;
                }

                // Keeps the highest revision seen. With KnownCommandsRevision at 5, a command with
                // revision 7 raises it to 7, while revision 3 or a null revision leaves it at 5.
                if (command.Revision != null && command.Revision > posState.KnownCommandsRevision)
                    posState.KnownCommandsRevision = command.Revision.Value;
            }

            return CommandsResponse.Create();
        }

        /// <summary>
        /// Gives the database a new PosId. Inside one transaction the DBVersion record is removed,
        /// given a new Guid and added back. The new id is returned so the in-memory state can be
        /// initialized again with it.
        /// </summary>
        private void ChangePosId(PosServerState posState, ServerCommand command)
        {
            Guid idToSet = sessionManager.CallTransacted(session =>
            {
                var dbVersion = dbVersionRepository.GetOrCreate(session);
                Quarimex.Pos.Domain.Repositories.DBVersion.Remove(session, dbVersion);
                dbVersion.Id = Guid.NewGuid();
                Quarimex.Pos.Domain.Repositories.DBVersion.Add(session, dbVersion);
                // In SyncVisitedGuests mode every guest is linked to this POS under the new id,
                // with the bulk wrapper held around the insert and the elapsed time logged.
                if (OrganizationSettingsManager.GetSettings(session).PosSyncMode == PosSyncMode.SyncVisitedGuests)
                {
                    using (Util.LogExecutionTime(Log,
                        "Adding all guests to the GuestToPosLink table because PosId change " +
                        "was requested for pos with SyncVisitedGuests sync mode."))
                    {
                        using (HibernateUtil.GetBulkWrapper(session))
                        Repositories.GuestToPosLink.AddAllGuests(session);
                    }
                }
                return dbVersion.Id;
            });
            // Every argument except the new id is taken back from the current state, so Init keeps
            // the version, session, sync domain and port, permissions, CRM id and resync interval.
            // The last argument is passed as null.
            posState.Init(
                Version.Parse(posState.AssemblyVersion),
                idToSet,
                posState.SessionId,
                posState.BizDomainToSync,
                posState.BizPortToSync,
                posState.IsHttpSyncPermitted,
                posState.CrmId,
                posState.ResyncIntervalInSeconds,
                null);
            Log.WarnFormat("Biz server requested PosId recreation with message {0}.",
                command.Message);
        }

        /// <summary>
        /// Only a FileUploadException becomes an error response. Any other exception from parsing
        /// the parameters or uploading leaves this method and the command loop.
        /// </summary>
        private static CommandsResponse UploadLogs(ServerCommand command)
        {
            var logFilesUploadService = new LogFilesUploadService();
            try
            {
                return CommandsResponse.Create(logFilesUploadService.Upload(command.CommandParametersJson.FromJson<UploadLogsParameters>()));
            }
            catch (FileUploadException e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.Unknown);
            }
        }

        private CommandsResponse UploadDatabase(ServerCommand command)
        {
            var dbUploadService = new DatabaseUploadService(vendorSpecificFactory.GetDbInitializer());
            try
            {
                return CommandsResponse.Create(dbUploadService.Upload(command.CommandParametersJson.FromJson<UploadDatabaseParameters>()));
            }
            catch (FileUploadException e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.Unknown);
            }
        }

        /// <summary>
        /// Any exception inside the transaction, including unreadable parameters, is turned into an
        /// error response carrying its message.
        /// </summary>
        private CommandsResponse ResetExchangeState(ServerCommand command)
        {
            try
            {
                return sessionManager.CallTransacted(session =>
                  {
                      var resetParameters = command.CommandParametersJson.FromJson<ResetExchangeStateParameters>();
                      Log.Warn($"Biz server requested reset exchange state with parameters {resetParameters.ResetType}");
                      // The reset type is a set of flags, so one command can reset exported,
                      // imported and transaction state together.
                      bool resetExportedData = CommandHasResetParameter(resetParameters, ResetExchangeStateType.ExportedState);
                      bool resetImportedData = CommandHasResetParameter(resetParameters, ResetExchangeStateType.ImportedState);

                      var exchangeStates = Repositories.ExchangeState.GetAll(session);

                      foreach (var exchangeState in exchangeStates)
                      {
                          if (resetExportedData)
                          {
                              // Only two-way states carry an exported revision, so one-way states
                              // are left unchanged when only the exported flag is set.
                              if (exchangeState is TwoWayExchangeState twoWayExchangeState)
                              {
                                  twoWayExchangeState.ExportedRevision = -1;
                              }
                          }

                          if (resetImportedData)
                          {
                              exchangeState.ImportedRevision = -1;
                          }

                          // Each state is written back, even when neither the exported nor the
                          // imported reset was requested.
                          Repositories.ExchangeState.Update(session, exchangeState);
                      }

                      // Transaction exchange state is reset by its own repository call, separate
                      // from the loop above.
                      if (CommandHasResetParameter(resetParameters, ResetExchangeStateType.TransactionsState))
                      {
                          Repositories.TransactionExchangeState.ResetAll(session);
                      }

                      return CommandsResponse.Create();
                  });
            }
            catch (Exception e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.Unknown);
            }
        }

        /// <summary>
        /// Recreates orders deleted for transactions not yet sent, in one transaction. Any failure
        /// comes back as an error response with the exception message.
        /// </summary>
        private CommandsResponse RecreateDeletedOrders()
        {
            try
            {
                return sessionManager.CallTransacted(session =>
                {
                    Repositories.Transaction.RecreateDeletedOrdersForNotSentTransactions(session);
                    return CommandsResponse.Create();
                });
            }
            catch (Exception e)
            {
                return CommandsResponse.CreateError(e.Message, CommandsResponse.CommandsErrorType.Unknown);
            }
        }

        private void UseSettingsFromMain(ServerCommand command)
        {
            Log.Info($"Update settings from server.");
            posSettingsManager.ApplyCommand(command);
        }

        /// <summary>
        /// After the synchronous pass, the ServerCommandsService taken from the service locator is
        /// asked to process server commands again with the same token.
        /// </summary>
        private void ForceSync(ServerCommand command, CancellationToken cancellationToken)
        {
            Log.Info(command.Message);
            synchronizeService.Synchronize(false, cancellationToken);
            ServiceLocator.Current.GetInstance<ServerCommandsService>().ProcessServerCommands(cancellationToken);
        }

        /// <summary>
        /// Invoked with the decoded parameters of the RabbitMQ credentials command.
        /// </summary>
        public Action<RabbitMqCredentialSet> IssuedCredentialsReceived { private get; set; }

        /// <summary>
        /// The credentials are skipped with an error log in three cases: no parameters, an error
        /// text in the parsed set, or no handler set on IssuedCredentialsReceived. Only when none
        /// of these holds is the handler invoked with the set.
        /// </summary>
        private void ApplyRmqCredentials(ServerCommand command)
        {
            var credentials = command.CommandParametersJson.FromJson<RabbitMqCredentialSet>();
            if (credentials == null)
            {
                Log.Error("The ApplyRmqCredentials command carries no parameters, the credentials are skipped.");
                return;
            }
            if (!credentials.Error.IsNullOrEmpty())
            {
                Log.Error("The cloud did not issue the RabbitMQ credentials. " + credentials.Error);
                return;
            }
            if (IssuedCredentialsReceived == null)
            {
                Log.Error("The ApplyRmqCredentials command has no handler, the credentials are skipped.");
                return;
            }

            Log.Info("Applying the RabbitMQ credentials issued by the cloud (" + command.Message + ").");
            IssuedCredentialsReceived.Invoke(credentials);
        }

        /// <summary>
        /// A parse failure keeps the current mode. When the requested mode already matches, the
        /// method returns without logging, so a repeated command changes nothing.
        /// </summary>
        private static void SetDirectReply(ServerCommand command, PosServerState posState)
        {
            SetDirectReplyParameters parameters;
            try
            {
                parameters = command.CommandParametersJson.FromJson<SetDirectReplyParameters>();
            }
            catch (Exception e)
            {
                Log.Error("The SetDirectReply command carries no valid parameters, the mode is kept.", e);
                return;
            }

            if (posState.UseDirectReplyTo == parameters.Enabled)
                return;

            posState.UseDirectReplyTo = parameters.Enabled;
            Log.Info("RabbitMQ Direct Reply-To is turned " + (parameters.Enabled ? "on" : "off") + " by the cloud.");
        }

        /// <summary>
        /// Tests one flag of the reset type with a bitwise AND. For a reset type combining
        /// ExportedState and ImportedState, checking ImportedState gives a non-zero result and
        /// true, while checking TransactionsState gives zero and false.
        /// </summary>
        public static bool CommandHasResetParameter(ResetExchangeStateParameters resetParameters, ResetExchangeStateType checkedParameter)
        {
            return (resetParameters.ResetType & checkedParameter) > 0;
        }

        /// <summary>
        /// Downloads the installer named in the parameters to a fixed local path and runs it. It
        /// runs the file directly, or through the troubleshooter service when a signature is
        /// supplied. A failure to delete, download or call the troubleshooter comes back as an
        /// error response.
        /// </summary>
        private CommandsResponse UpdateVersion(PosServerState posState, ServerCommand command)
        {
            // A POS already at the last version gets an error response and downloads nothing.
            if (posState.IsLastVersion)
            {
                Log.Debug("Pos is already last version.");
                return CommandsResponse.CreateError("Pos is already last version.", CommandsResponse.CommandsErrorType.Unknown);
            }
            var updateParameters = command.CommandParametersJson.FromJson<UpdateVersionParameters>();
            string tempFileName = PosLocalDataHelper.GetUpdateVersionExecutableFilePath();
            // An installer file already at the path is deleted first. If that fails, the command
            // stops before any download.
            if (File.Exists(tempFileName))
            {
                try
                {
                    File.Delete(tempFileName);
                }
                catch (Exception e)
                {
                    Log.Error($"Cannot delete file {tempFileName}", e);
                    return CommandsResponse.CreateError("Failed to delete old installer file." + e, CommandsResponse.CommandsErrorType.Unknown);
                }
            }
            try
            {
                new WebClient().DownloadFile(new Uri(updateParameters.InstallerDownloadLink), tempFileName);
            }
            catch (Exception e)
            {
                Log.Error($"Cannot download file from {updateParameters.InstallerDownloadLink} to {tempFileName}", e);
                return CommandsResponse.CreateError("Failed to download installer file." + e, CommandsResponse.CommandsErrorType.Unknown);
            }
            // When a response queue is given, a text file stores the queue name, a space, then the
            // PosId.
            if(!updateParameters.ResponseQueue.IsNullOrWhiteSpace())
            {
                File.WriteAllText(PosLocalDataHelper.GetUpdateVersionResponseTextFilePath(), updateParameters.ResponseQueue + " " + posState.PosId.ToString());
            }
            
            // Without a signature the installer starts directly, with command line parameters when
            // present, and this thread blocks in WaitForExit. A non-zero exit code becomes an
            // error response.
            if (updateParameters.InstallerSignature.IsNullOrEmpty())
            {
                Log.Debug("PosInstaller does not have a signature.");
                
                var installerProcess = updateParameters.CommandLineParameters!=null?
                    System.Diagnostics.Process.Start(tempFileName, updateParameters.CommandLineParameters):
                    System.Diagnostics.Process.Start(tempFileName);
                installerProcess.WaitForExit();

                if (installerProcess.ExitCode != 0)
                {
                    return CommandsResponse.CreateError(
                        "Pos failed to update with code: " + installerProcess.ExitCode,
                        CommandsResponse.CommandsErrorType.Unknown);
                }
                return CommandsResponse.Create();
            }

            Log.Debug("PosInstaller has signature.");
            try
            {
                // The troubleshooter client comes from the service locator and is disposed by the
                // using block. It must answer IsAlive before it is asked to run the file with its
                // signature and arguments.
                using (var troubleshooter = ServiceLocator.Current.GetInstance<ITroubleshooterCaller>())
                {
                    if (!troubleshooter.IsAlive())
                    {
                        return CommandsResponse.CreateError("Troubleshooter is unavailable",
                            CommandsResponse.CommandsErrorType.Unknown);
                    }

                    var runApplicationResult = troubleshooter.RunApplication(
                        tempFileName,
                        updateParameters.InstallerSignature,
                        updateParameters.CommandLineParameters);

                    // Any execution result other than Success is reported, with the whole result
                    // in the message.
                    if (runApplicationResult.ExecutionResult !=
                        RunApplicationResult.ExecuteApplicationResult.Success)
                    {
                        return CommandsResponse.CreateError(
                            $"Troubleshooter failed running installer with status: {runApplicationResult}",
                            CommandsResponse.CommandsErrorType.Unknown);
                    }

                    return CommandsResponse.Create();
                }
            }
            catch (Exception e)
            {
                // Exceptions from resolving, checking or calling the troubleshooter all end here
                // as one error response.
                Log.Error("Call to troubleshooter service failed.", e);
                return CommandsResponse.CreateError(
                    $"Call to troubleshooter service failed: {e}",
                    CommandsResponse.CommandsErrorType.Unknown);
            }
        }
    }
}
