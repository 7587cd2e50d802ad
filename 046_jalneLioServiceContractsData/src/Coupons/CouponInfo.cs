using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Coupons
{
    /// <summary>
    /// Every member is required, so a payload that is missing any of them fails to deserialize.
    /// </summary>
    [DataContract]
    public class CouponInfo
    {
        // ReSharper disable once UnusedMember.Local // [DataContract]
        private CouponInfo()
        {
        }

        public CouponInfo(Guid id, string number, bool isActivated, bool isDeleted, bool reusable)
        {
            Id = id;
            Number = number;
            IsActivated = isActivated;
            IsDeleted = isDeleted;
            // The flag is stored inverted. Reusable true gives OneUse false, and reusable false
            // gives OneUse true.
            OneUse = !reusable;
        }

        /// <summary>
        /// Возвращает Id купона.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Возвращает номер купона.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Number { get; set; }

        /// <summary>
        /// Возвращает признак активации купона.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsActivated { get; set; }

        /// <summary>
        /// Возвращает признак удаления купона.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Возвращает признак одноразового использования купона.
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool OneUse { get; set; }
    }
}
