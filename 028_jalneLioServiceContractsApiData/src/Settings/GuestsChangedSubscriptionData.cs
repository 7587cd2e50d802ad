/*
 * Subscription record for guest change notices, serializable both as a data contract and as
 * protobuf through protobuf-net. It holds the target URL and batch URL, the owning organization or
 * network id, creator, a password and a deletion flag, plus four nullable switches for the kinds
 * of change it covers. Id and OrganizationOrNetworkId can be set only by the constructor or a
 * serializer.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Customers;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Api.Data.Settings
{
    [DataContract]
    [ProtoContract]
    public class GuestsChangedSubscriptionData : IGuestsChangedSubscriptionRequest
    {
        /// <summary>
        /// protobuf-net can build instances through this private parameterless constructor before
        /// filling members by tag.
        /// </summary>
        private GuestsChangedSubscriptionData() { }

        /// <summary>
        /// Parameter order differs from tag order: onGuestCategoryChanged comes before
        /// onUserWalletBalanceChanged here, yet they are tags 10 and 9, so positional calls must
        /// follow the parameter list.
        /// </summary>
        public GuestsChangedSubscriptionData(Guid id, string name, string url, string batchUrl, Guid organizationOrNetworkId, string creator, string subscriptionPassword, bool isDeleted, bool onGuestCategoryChanged, bool onUserWalletBalanceChanged, bool onMagnetCardChanged, bool onGuestParticipationInProgramChanged)
        {
            Id = id;
            Name = name;
            Url = url;
            BatchUrl = batchUrl;
            OrganizationOrNetworkId = organizationOrNetworkId;
            Creator = creator;
            SubscriptionPassword = subscriptionPassword;
            IsDeleted = isDeleted;
            OnGuestCategoryChanged = onGuestCategoryChanged;
            OnUserWalletBalanceChanged = onUserWalletBalanceChanged;
            OnMagnetCardChanged = onMagnetCardChanged;
            // The constructor passes plain bools, so these switches are null only when a payload
            // omits them.
            OnGuestParticipationInProgramChanged = onGuestParticipationInProgramChanged;
        }

        /// <summary>
        /// Protobuf data is keyed by these ProtoMember numbers, so changing or reusing one breaks
        /// reading of data already encoded.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid? Id { get; private set; }

        [DataMember(Name = "name", IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "url", IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string Url { get; set; }

        [DataMember(Name = "batchUrl", IsRequired = false)]
        [ProtoMember(4)]
        public string BatchUrl { get; set; }

        [DataMember(Name = "organizationOrNetworkId", IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public Guid OrganizationOrNetworkId { get; private set; }

        [DataMember(Name = "creator", IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string Creator { get; set; }

        [DataMember(Name = "subscriptionPassword", IsRequired = false)]
        [ProtoMember(7)]
        public string SubscriptionPassword { get; set; }

        [DataMember(Name = "isDeleted", IsRequired = false)]
        [ProtoMember(8)]
        public bool IsDeleted { get; set; }

        [DataMember(Name = "onUserWalletBalanceChanged", IsRequired = false)]
        [ProtoMember(9)]
        public bool? OnUserWalletBalanceChanged { get; set; }

        [DataMember(Name = "onGuestCategoryChanged", IsRequired = false)]
        [ProtoMember(10)]
        public bool? OnGuestCategoryChanged { get; set; }

        [DataMember(Name = "onMagnetCardChanged", IsRequired = false)]
        [ProtoMember(11)]
        public bool? OnMagnetCardChanged { get; set; }

        [DataMember(Name = "onGuestParticipationInProgramChanged", IsRequired = false)]
        [ProtoMember(12)]
        public bool? OnGuestParticipationInProgramChanged { get; set; }
    }
}
