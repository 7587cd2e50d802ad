/*
 * Immutable value describing a magnetic card's number, track, deletion mark and expiry, compared
 * by value.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Domain.BO
{
	public struct MagnetCardInfo
	{
		public string Number { get; }

		public string Track { get; }

		public DateTime? ValidToDate { get; }

		public bool IsDeleted { get; }

		public MagnetCardInfo( string number, string track, bool isDeleted, DateTime? validToDate )
		{
			// A blank number falls back to the track. For example, number " " with track "ABC"
			// gives Number "ABC".
			Number = string.IsNullOrWhiteSpace( number ) ? track : number;
			Track = track;
			IsDeleted = isDeleted;
			ValidToDate = validToDate;
		}

		/// <summary>
		/// ValidToDate is not part of equality or of the hash, so cards differing only in expiry compare equal.
		/// </summary>
		public override bool Equals( object obj )
		{
			if ( !( obj is MagnetCardInfo ) )
				return false;

			MagnetCardInfo info = (MagnetCardInfo)obj;

			return Number == info.Number && Track == info.Track && IsDeleted == info.IsDeleted;
		}

		/// <summary>
		/// The hash combines the same three fields that Equals compares, so equal values produce
		/// equal hashes.
		/// </summary>
		public override int GetHashCode()
		{
			var hashCode = -295820042;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode( Number );
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode( Track );
			hashCode = hashCode * -1521134295 + IsDeleted.GetHashCode();
			return hashCode;
		}
	}
}
