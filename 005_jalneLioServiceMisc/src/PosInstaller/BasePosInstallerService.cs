/*
 * Base for services that describe the POS installer offered to clients. The constructor records
 * the start time and the server assembly version, starts a repeating hourly timer that calls the
 * subclass Init, and calls UpdateState once. Subclasses decide where installer info, content and
 * signature come from. This class decides whether an installer version is acceptable against the
 * server version, and it builds the signed update schedule for an organization.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using System.Timers;
using jalneLio.Common;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using jalneLio.Domain.DAL;
using jalneLio.Service.Contracts;
using Timer = System.Timers.Timer;

namespace jalneLio.Service.Misc.PosInstaller
{
	public abstract class BasePosInstallerService : IPosInstallerService
	{
		private const double RefreshIntervalMs = 1000 * 60 * 60; // раз в час
		private const double TimeToUpdatePosInMinutes = 180; //3 часа ночи

		protected readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(BasePosInstallerService));

		private readonly Timer updateStateTimer;
		private readonly DateTime whenServiceStarted;
		
		private readonly SharedSettings<Boolean> posAutoUpdateEnabled;
		private readonly SharedSettings<Boolean> updateNewPosesImmediately;

		protected readonly string PrivateRsaKey;

		protected BasePosInstallerService(
			string privateRsaKeyBase64,
			SharedSettings<Boolean> posAutoUpdateEnabled,
			SharedSettings<Boolean> updateNewPosesImmediately)
		{
			this.posAutoUpdateEnabled = posAutoUpdateEnabled;
			this.updateNewPosesImmediately = updateNewPosesImmediately;
			PrivateRsaKey = SecurityHelper.TryConvertToRsaKeyXml(privateRsaKeyBase64);
			whenServiceStarted = SystemTime.Now;
			ServerVersion = Assembly.GetExecutingAssembly().GetName().Version;
			updateStateTimer = new Timer
			{
				AutoReset = true,
				Interval = RefreshIntervalMs
			};
			// Elapsed fires on a thread-pool thread and calls Init directly, not UpdateState, so
			// the hourly refresh skips whatever a subclass does in UpdateState before Init.
			updateStateTimer.Elapsed += Init;
			updateStateTimer.Start();
			UpdateState();
		}

		// для локальной отладки, чтобы не перезагружать частенько службу
		public bool IgnoreWhenServiceStarted { get; set; } = true;

		public bool UpdateNewPosesImmediately => updateNewPosesImmediately.Value;

		public bool PosAutoUpdateEnabled => posAutoUpdateEnabled.Value;

		/// <summary>
		/// False when no installer was found; Version is read only after IsFound is true, because
		/// PosInstallerInfo.Version throws when it is unset.
		/// </summary>
		public bool PosInstallerVersionIsConfirmed => PosInstallerInfo.IsFound && CheckPosInstallerVersionIsConfirmed(
			                                             PosInstallerInfo.Version, ServerVersion, confirmedVersions);

		private readonly HashSet<Version> confirmedVersions = new HashSet<Version>();

		// Internal for testing
		protected internal static bool CheckPosInstallerVersionIsConfirmed(
			Version posVersion, Version serverVersion, HashSet<Version> confirmedVersions)
		{
			// Any installer not newer than the server passes, and a newer one needs
			// ConfirmVersion. For example, with server 2.0, installer 1.9 passes, while installer
			// 2.1 fails until 2.1 is confirmed.
			return posVersion <= serverVersion || confirmedVersions.Contains(posVersion);
		}

		public Version ServerVersion { get; }

		public void ConfirmVersion(Version version)
		{
			// The HashSet ignores duplicates, and confirmations are held only in this instance's
			// memory.
			confirmedVersions.Add(version);
		}

		public abstract bool IsLocatedExternally { get; }

		public abstract PosInstallerInfo PosInstallerInfo { get; }
		public abstract PosInstallerInfo RcPosInstallerInfo { get; }
		
		public string GetServiceName()
		{
			return GetType().Name;
		}

		public bool CheckWhenServiceStarted()
		{
			return CheckWhenServiceStarted(IgnoreWhenServiceStarted, whenServiceStarted);
		}

		public async Task<PosUpdateInfo> GetPosUpdateInfoAsync(string crmId)
		{
			var org = await DALs.Organization.TryGetByCrmIdAsync(crmId);
			if (org == null)
			{
				throw new ApiException("Organizations with crmId='" + crmId + "' not found.", ErrorCodes.CrmIdNotFound);
			}

			// The update time is 03:00 in the organization's base time zone on today's UTC date,
			// expressed in UTC. An offset of +3h gives 03:00 − 180 min = 00:00Z, and −5h gives
			// 08:00Z. BaseUtcOffset leaves out daylight saving, and "O" yields a round-trip ISO
			// 8601 string.
			return new PosUpdateInfo
			{
				Signature = GetPosInstallerSignature(),
				UtcTimeToUpdate = SystemTime.UtcNow.Date.AddMinutes(TimeToUpdatePosInMinutes).AddMinutes(-org.TimeZone.BaseUtcOffset.TotalMinutes).ToString("O")
			};
		}

		// Internal for testing
		protected internal static bool CheckWhenServiceStarted(
			bool ignoreWhenServiceStarted, DateTime whenServiceStarted)
		{
			// True once a full day has passed since construction, or at any time when the ignore
			// flag is set; the flag defaults to true.
			return ignoreWhenServiceStarted || whenServiceStarted.AddDays(1) <= SystemTime.Now;
		}

		public abstract byte[] GetPosInstallerFileContent();

		public abstract string GetPosInstallerSignature();

		private void Init(object sender, ElapsedEventArgs e)
		{
			Init();
		}

		protected abstract void Init();

		public abstract void UpdateState();
	}
}
