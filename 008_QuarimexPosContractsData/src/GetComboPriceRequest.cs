/*
 * Asks for a combo price from a source action id and its groups, optionally with a size and a
 * price category; equality covers all four, while the hash and RequestId use only the source
 * action id.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
	[DataContract(Name = "getComboPriceRequest")]
	public sealed class GetComboPriceRequest : IPosCachedRequest
	{
		/// <summary>
		/// Leaves every property at its default, including a null Groups array.
		/// </summary>
		public GetComboPriceRequest() {}
		public GetComboPriceRequest(Guid comboSourceActionId, ComboGroupInfo[] groups) {
			ComboSourceActionId = comboSourceActionId;
			Groups = groups;
		}

		/// <summary>
		/// Adds size and price category; the two-argument overload leaves ComboSize and
		/// PriceCategoryId null.
		/// </summary>
		public GetComboPriceRequest(Guid comboSourceActionId, ComboGroupInfo[] groups, string comboSize, Guid? priceCategoryId)
		{
			ComboSourceActionId = comboSourceActionId;
			Groups = groups;
			ComboSize = comboSize;
			PriceCategoryId = priceCategoryId;
		}

		[DataMember(Name = "comboSourceActionId")]
		public Guid ComboSourceActionId { get; set; }

		[DataMember(Name = "groups")]
		public ComboGroupInfo[] Groups { get; set; }

		[DataMember(Name = "comboSize")]
		public string ComboSize { get; set; }

		[DataMember(Name = "priceCategoryId")]
		public Guid? PriceCategoryId { get; set; }

		Guid IPosCachedRequest.RequestId => ComboSourceActionId;

		/// <summary>
		/// ComboSize and PriceCategoryId are part of equality, as the price depends on them.
		/// </summary>
		private bool Equals(GetComboPriceRequest other)
		{
			return ComboSourceActionId.Equals(other.ComboSourceActionId)
				&& Groups.SetEquals(other.Groups)
				&& string.Equals(ComboSize, other.ComboSize)
				&& PriceCategoryId == other.PriceCategoryId;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is GetComboPriceRequest && Equals((GetComboPriceRequest) obj);
		}

		public override int GetHashCode()
		{
			// Hashing only the source action id stays consistent with Equals: equal requests share
			// it, and requests that differ in groups, size or category collide but still compare
			// unequal.
			return ComboSourceActionId.GetHashCode();
		}

		public static bool operator ==(GetComboPriceRequest left, GetComboPriceRequest right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(GetComboPriceRequest left, GetComboPriceRequest right)
		{
			return !Equals(left, right);
		}
	}
}
