/*
 * Holds a set of listeners and drives them through start, replacement and shutdown, and can push a
 * requested dispatch mode to the eligible ones. The mode comes from a delegate that is read
 * outside the lock. Each start or refresh first snapshots lifecycleVersion under the lock, then
 * reads the delegate, then re-enters the lock and gives up if Dispose or Reset has bumped the
 * version in the meantime. A timer created on the first start re-reads the mode every five seconds
 * through RefreshDispatchMode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using jalneLio.Common.Logging;

namespace RabbitMqClient
{
	/// <summary>
	/// Owns RMQ listener lifecycle: StartAll, Reset (dispose + start), and Dispose.
	///
	/// Dispose is idempotent and serialized with Reset via a lock, so late-firing
	/// callbacks cannot re-create listeners after shutdown has
	/// begun and cannot race a concurrent Reset into double-disposing listeners.
	///
	/// Lock order is hoster.syncObj -> listener.syncObj (established by StartListening()
	/// and Reset()). Keep listener callbacks and consumers from calling back into the
	/// hoster while holding a listener lock.
	/// </summary>
	public sealed class RabbitMqListenerHoster : IDisposable
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RabbitMqListenerHoster));

		private readonly bool isEnabled;
		private readonly List<AbstractRabbitMqListener> listeners = new List<AbstractRabbitMqListener>();
		private readonly object syncObj = new object();

		private readonly Func<bool> requestedDispatchMode;
		private readonly Func<AbstractRabbitMqListener, bool> dispatchModeEligible;
		private Timer dispatchModeTimer;
		private bool dispatchModeInitialized;
		private bool lastRequestedMode;
		private int pollingDispatchMode;
		/// <summary>
		/// Bumped by every Reset and by Dispose, so a caller whose snapshot no longer matches knows
		/// its listener set was replaced or shut down.
		/// </summary>
		private int lifecycleVersion;

		volatile bool isDisposing;

		public RabbitMqListenerHoster(
			IEnumerable<AbstractRabbitMqListener> listeners,
			bool isEnabled = true,
			Func<bool> requestedDispatchMode = null,
			Func<AbstractRabbitMqListener, bool> dispatchModeEligible = null)
		{
			if (listeners == null) throw new ArgumentNullException("listeners");

			this.isEnabled = isEnabled;
			this.requestedDispatchMode = requestedDispatchMode;
			this.dispatchModeEligible = dispatchModeEligible ?? (_ => true);

			if (isEnabled)
			{
				this.listeners.AddRange(listeners);
			}
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
		}

		public void StartAll()
		{
			if (isDisposing) return;

			int startLifecycleVersion;
			bool loadDispatchMode;
			lock (syncObj)
			{
				startLifecycleVersion = lifecycleVersion;
				loadDispatchMode = isEnabled && requestedDispatchMode != null && !dispatchModeInitialized;
			}

			bool requestedMode = false;
			bool dispatchModeRead = loadDispatchMode && TryReadRequestedDispatchMode(out requestedMode);

			lock (syncObj)
			{
				if (isDisposing || startLifecycleVersion != lifecycleVersion) return;
				if (dispatchModeRead) lastRequestedMode = requestedMode;
				StartAllInternal();
			}
		}

		void StartAllInternal()
		{
			if (!isEnabled) return;

			// The first start after construction, or after a Reset, applies lastRequestedMode to
			// each eligible listener before any listener starts. Inside Reset this reuses the last
			// value read instead of calling the delegate again.
			if (requestedDispatchMode != null && !dispatchModeInitialized)
			{
				foreach (var listener in listeners)
				{
					if (dispatchModeEligible(listener))
					{
						listener.EnableHotDispatch(lastRequestedMode);
					}
				}

				dispatchModeInitialized = true;
				// Created only once: Reset clears dispatchModeInitialized but keeps this timer,
				// which fires five seconds after creation and every five seconds after that.
				if (dispatchModeTimer == null)
				{
					dispatchModeTimer = new Timer(
						_ => RefreshDispatchMode(),
						null,
						TimeSpan.FromSeconds(5),
						TimeSpan.FromSeconds(5));
				}
			}

			foreach (var listener in listeners)
			{
				listener.StartListening();
			}
		}

		/// <summary>
		/// On failure mode is set to false and the method returns false, so callers leave
		/// lastRequestedMode unchanged; until a read succeeds it stays false.
		/// </summary>
		bool TryReadRequestedDispatchMode(out bool mode)
		{
			try
			{
				mode = requestedDispatchMode();
				return true;
			}
			catch (Exception ex)
			{
				Log.Warn("Cannot read RabbitMQ dispatch BizSetting; keeping the last requested mode.", ex);
				mode = false;
				return false;
			}
		}

		public void RefreshDispatchMode()
		{
			// The exchange lets only one poll run at a time, so a timer tick that arrives while a
			// slow read is still running returns at once. The finally block reopens the gate on
			// every path inside the try.
			if (requestedDispatchMode == null
				|| Interlocked.Exchange(ref pollingDispatchMode, 1) != 0) return;

			try
			{
				int refreshLifecycleVersion;
				lock (syncObj)
				{
					if (isDisposing || !isEnabled) return;
					refreshLifecycleVersion = lifecycleVersion;
				}

				// Keep BizSetting/ORM access out of RabbitMqListenerHoster.syncObj.
				bool requestedMode;
				bool dispatchModeRead = TryReadRequestedDispatchMode(out requestedMode);

				lock (syncObj)
				{
					if (isDisposing || refreshLifecycleVersion != lifecycleVersion) return;
					if (dispatchModeRead) lastRequestedMode = requestedMode;
					foreach (var listener in listeners)
					{
						if (dispatchModeEligible(listener))
						{
							listener.RequestDispatchMode(lastRequestedMode);
						}
					}
				}
			}
			finally
			{
				Volatile.Write(ref pollingDispatchMode, 0);
			}
		}

		public void Reset(IEnumerable<AbstractRabbitMqListener> newListeners)
		{
			if (isDisposing) return;
			lock (syncObj)
			{
				if (isDisposing) return;
				DisposeListeners();
				// Bumping the version makes a StartAll or RefreshDispatchMode that read the
				// setting before this Reset discard its result instead of applying it to the new
				// listeners.
				lifecycleVersion++;
				listeners.Clear();
				dispatchModeInitialized = false;
				if (isEnabled) listeners.AddRange(newListeners);
				StartAllInternal();
			}
		}

		public void Dispose()
		{
			if (isDisposing) return;
			lock (syncObj)
			{
				// Re-check under the lock: a concurrent Dispose() may already have begun shutdown.
				if (isDisposing) return;
				isDisposing = true;
				lifecycleVersion++;
				if (dispatchModeTimer != null) dispatchModeTimer.Dispose();
			}
			// Listeners are disposed after the lock is released; isDisposing is already set, so a
			// Reset that arrives now returns without touching the list.
			DisposeListeners();
		}

		void DisposeListeners()
		{
			foreach (var listener in listeners)
			{
				listener.Dispose();
			}
		}
	}
}
