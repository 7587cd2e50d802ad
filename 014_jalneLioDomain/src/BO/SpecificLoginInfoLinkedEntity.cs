/*
 * Two value types wrap a SpecificLoginInfo Guid to satisfy the linked-entity interface. Only
 * SpecificLoginInfoLink converts implicitly to and from Guid.
 */
using System;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public struct SpecificLoginInfoLink : ISpecificLoginInfoLinkedEntity
	{
		public SpecificLoginInfoLink(Guid sliId)
		{
			SpecificLoginInfoId = sliId;
		}

		public Guid SpecificLoginInfoId { get; private set; }

		public static implicit operator Guid(SpecificLoginInfoLink sli)
		{
			return sli.SpecificLoginInfoId;
		}

		/// <summary>
		/// Lets a bare Guid be passed wherever a SpecificLoginInfoLink is expected.
		/// </summary>
		public static implicit operator SpecificLoginInfoLink(Guid id)
		{
			return new SpecificLoginInfoLink(id);
		}
	}

	public struct SpecificLoginLinkedEntity : ISpecificLoginInfoLinkedEntity
	{
		public Guid SpecificLoginInfoId { get; }

		public SpecificLoginLinkedEntity(Guid sliId)
		{
			SpecificLoginInfoId = sliId;
		}
	}
}
