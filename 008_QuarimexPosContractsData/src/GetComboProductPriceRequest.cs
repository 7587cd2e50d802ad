/*
 * Asks for the price of one group within a combo; equality and hash cover the source action id and
 * the group, while RequestId uses the group's ComboGroupId.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "getComboProductPriceRequest")]
	public sealed class GetComboProductPriceRequest : IPosCachedRequest
	{
		/// <summary>
		/// Leaves Group null, so reading RequestId throws until Group is set.
		/// </summary>
		public GetComboProductPriceRequest() {}
		public GetComboProductPriceRequest(Guid comboSourceActionId, ComboGroupInfo group) {
			ComboSourceActionId = comboSourceActionId;
			Group = group;
		}

		[DataMember(Name = "comboSourceActionId")]
		public Guid ComboSourceActionId { get; set; }

		[DataMember(Name = "group")]
		public ComboGroupInfo Group { get; set; }

		Guid IPosCachedRequest.RequestId => Group.ComboGroupId;

		private bool Equals(GetComboProductPriceRequest other)
		{
			// Group is compared through the static object.Equals, so two null groups count as
			// equal.
			return ComboSourceActionId.Equals(other.ComboSourceActionId) && Equals(Group, other.Group);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is GetComboProductPriceRequest && Equals((GetComboProductPriceRequest) obj);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// A null Group contributes 0: with a source action hash of 5, the result is 5 *
				// 397 = 1985.
				return (ComboSourceActionId.GetHashCode() * 397) ^ (Group != null ? Group.GetHashCode() : 0);
			}
		}

		public static bool operator ==(GetComboProductPriceRequest left, GetComboProductPriceRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(GetComboProductPriceRequest left, GetComboProductPriceRequest right)
		{
			return !Equals(left, right);
		}
	}
}
