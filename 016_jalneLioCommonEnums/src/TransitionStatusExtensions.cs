/*
 * Converts a TransitionStatus to its name text for the seven listed statuses.
 */
using System;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Enums
{
    public static class TransitionStatusExtensions
    {
        public static string ToName(this TransitionStatus status)
        {
			switch (status)
			{
				case TransitionStatus.None:
					return "None";
				case TransitionStatus.MovingToNetwork:
					return "MovingToNetwork";
				case TransitionStatus.Deleting:
					return "Deleting";
				case TransitionStatus.Exporting:
					return "Exporting";
				case TransitionStatus.Importing:
					return "Importing";
				case TransitionStatus.Exported:
					return "Exported";
				case TransitionStatus.Imported:
					return "Imported";
				default:
					// Unlike the ToName helpers for the other enums, a status with no case throws
					// ArgumentOutOfRangeException instead of falling back to Enum.ToString.
					throw new ArgumentOutOfRangeException("status", status, null);
			}
        }
    }
}
