/*
 * Records one entity type's sync position in a batched exchange: the entity type, the last known
 * revision and, optionally, one entity id. It is serializable both by MessagePack (integer keys
 * 0–2) and by DataContract. A batch count can be attached for logging only and is never put on the
 * wire, so ToString omits it after a round trip.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[MessagePackObject]
	[DataContract(Name = "batchKnownEntitiesInfo")]
	public class BatchKnownEntitiesInfo
	{
		[Key(0)]
		[DataMember(Name = "entityType", IsRequired = true)]
		public readonly BatchedEntityType EntityType;

		[Key(1)]
		[DataMember(Name = "knownRevision", IsRequired = true)]
		public readonly long KnownRevision;

		[Key(2)]
		[DataMember(Name = "entityId", IsRequired = true)]
		public readonly Guid? EntityId;

		[IgnoreMember] private readonly int? entitiesCountInBatch;

		public BatchKnownEntitiesInfo() { }

		public BatchKnownEntitiesInfo(BatchedEntityType entityType, long knownRevision, Guid? entityId,
			int? entitiesCountInBatch = default) : this()
		{
			EntityType = entityType;
			KnownRevision = knownRevision;
			EntityId = entityId;
			this.entitiesCountInBatch = entitiesCountInBatch;
		}

		/// <summary>
		/// Delegates to the full constructor with EntityId left null.
		/// </summary>
		public BatchKnownEntitiesInfo(BatchedEntityType entityType, long knownRevision, int? entitiesCountInBatch = default) : this(entityType, knownRevision, null, entitiesCountInBatch) { }


		/// <summary>
		/// Renders type:revision, then "(count=N)" only when the count is above zero (a null count
		/// compares false), then " (id)" when an id is present. For example, revision 15 with count
		/// 3 and no id gives "&lt;type&gt;:15(count=3)".
		/// </summary>
		public override string ToString()
			=> EntityType + ":" + KnownRevision + (entitiesCountInBatch > 0 ? $"(count={entitiesCountInBatch})" : string.Empty) + (EntityId.HasValue ? " (" + EntityId + ")" : string.Empty);
	}
}
