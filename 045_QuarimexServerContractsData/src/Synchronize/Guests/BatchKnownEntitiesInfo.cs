/*
 * Records, for one batched entity type, the revision the sender already knows, optionally narrowed
 * to a single entity id. The type, revision and id are written under data contract names and
 * MessagePack keys 0 to 2. The batch count is held only in memory, so it shows up in ToString only
 * on an instance built with it.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract(Name = "batchKnownEntitiesInfo")]
	[MessagePackObject(keyAsPropertyName: false)]
	public class BatchKnownEntitiesInfo
	{
		/// <summary>
		/// Has no DataMember and is ignored by MessagePack, so a deserialized instance always has
		/// null here.
		/// </summary>
		[IgnoreMember]
		private readonly int? entitiesCountInBatch;

		[Key(0)]
		[DataMember(Name = "entityType", IsRequired = true)]
		public readonly BatchedEntityType EntityType;

		[Key(1)]
		[DataMember(Name = "knownRevision", IsRequired = true)]
		public readonly long KnownRevision;

		[Key(2)]
		[DataMember(Name = "entityId", IsRequired = true)]
		public readonly Guid? EntityId;

		public BatchKnownEntitiesInfo()
		{
			// Для сериализации
		}

		/// <summary>
		/// MessagePack builds instances through this constructor, whose three parameters line up
		/// with keys 0, 1 and 2.
		/// </summary>
		[SerializationConstructor]
		public BatchKnownEntitiesInfo(BatchedEntityType entityType, long knownRevision, Guid? entityId)
		{
			EntityType = entityType;
			KnownRevision = knownRevision;
			EntityId = entityId;
		}

		public BatchKnownEntitiesInfo(BatchedEntityType entityType, long knownRevision, Guid? entityId, int? entitiesCountInBatch)
		{
			EntityType = entityType;
			KnownRevision = knownRevision;
			EntityId = entityId;
			this.entitiesCountInBatch = entitiesCountInBatch;
		}

		/// <summary>
		/// Chains to the four-argument constructor with a null EntityId.
		/// </summary>
		public BatchKnownEntitiesInfo(BatchedEntityType entityType, long knownRevision, int? entitiesCountInBatch = null)
			: this(entityType, knownRevision, entityId: null, entitiesCountInBatch)
		{
		}

		public override string ToString()
		{
			// A null or zero count fails the lifted `> 0` test and is omitted, so revision 42 with
			// count 3 and an id gives "<type>:42(count=3) (<id>)", while with no count it gives
			// "<type>:42 (<id>)".
			return EntityType + ":" + KnownRevision
			                  + (entitiesCountInBatch > 0
				                     ? $"(count={entitiesCountInBatch})"
				                     : string.Empty)
			                  + (EntityId.HasValue
				                     ? " (" + EntityId + ")"
				                     : string.Empty);
		}
	}
}
