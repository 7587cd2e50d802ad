/*
 * Byte-backed flags selecting when scheduled task notifications are sent; DontNotify is zero.
 */
using System;

namespace jalneLio.Domain.BO.ScheduledTask
{
	[Flags]
	public enum ScheduledTaskNotification : byte
	{
		DontNotify = 0x00,

		OnEachFail = 0x01,

		OnTenFailsInARow = 0x02,

		OnAbortCancelOrPause = 0x04,

		OnResume = 0x08,

		OnComplete = 0x10,

		/// <summary>
		/// 0x02 | 0x04 gives 0x06.
		/// </summary>
		CriticalErrors = OnTenFailsInARow | OnAbortCancelOrPause,
		/// <summary>
		/// OR of all five single events, 0x1F.
		/// </summary>
		All = OnEachFail | OnTenFailsInARow | OnAbortCancelOrPause | OnResume | OnComplete
	}
}
