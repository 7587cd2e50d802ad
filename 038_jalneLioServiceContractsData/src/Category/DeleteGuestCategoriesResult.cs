/*
 * Reports only whether a guest category deletion created a task. The single member has a private
 * setter, so it is fixed by the constructor or by deserialization.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Category
{
    [ProtoContract]
    [DataContract]
    public class DeleteGuestCategoriesResult
    {
        public DeleteGuestCategoriesResult()
        {
        }

        public DeleteGuestCategoriesResult(bool isTaskCreated)
        {
            IsTaskCreated = isTaskCreated;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public bool IsTaskCreated { get; private set; }
    }
}
