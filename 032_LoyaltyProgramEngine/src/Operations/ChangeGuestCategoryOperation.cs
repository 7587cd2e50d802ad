/*
 * Operation that either sets or removes one guest category for one guest. Mode picks both the
 * operation code and the meaning. Equality and hashing use only category, guest and mode, so
 * operations from different actions or with different AffectedGuest values compare equal. The ==
 * and != operators follow the same rule.
 */
using System;
using System.Text;
using jalneLio.Common;
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Operations
{
    public sealed class ChangeGuestCategoryOperation : BaseOperation, IEquatable<ChangeGuestCategoryOperation>
    {
        /// <summary>
        /// Cache for GuestCategoryIdString. It is filled on first read.
        /// </summary>
        private string guestCategoryIdString;

        public override string Code
        {
            get
            {
                // Add maps to "SetGuestCategory" and Remove maps to "RemoveGuestCategory".
                switch (Mode)
                {
                    case ChangeCategoryMode.Add:
                        return "SetGuestCategory";
                    case ChangeCategoryMode.Remove:
                        return "RemoveGuestCategory";
                    default:
                        // Reached only by a ChangeCategoryMode value cast from an integer outside
                        // the declared members.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Arguments are stored as given, with no validation.
        /// </summary>
        public ChangeGuestCategoryOperation(ChangeCategoryMode mode, Guid guestCategoryId, Guid guestId, Guid actionId, AffectedGuest affectedGuest) : base(actionId)
        {
            GuestCategoryId = guestCategoryId;
            GuestId = guestId;
            AffectedGuest = affectedGuest;
            Mode = mode;
        }
        
        /// <summary>
        /// Строковое представление ID категории
        /// </summary>
        public string GuestCategoryIdString
        {
            get
            {
                // The Guid is formatted once and reused on later calls to the log output.
                return guestCategoryIdString ?? (guestCategoryIdString = GuestCategoryId.ToString());
            }
        }

        /// <summary>
        /// ID категории
        /// </summary>
        public Guid GuestCategoryId { get; }
        /// <summary>
        /// ID гостя
        /// </summary>
        public Guid GuestId { get; }
        /// <summary>
        /// Вариант действия с категорией (установка/уборка)
        /// </summary>
        public ChangeCategoryMode Mode { get; }

        /// <summary>
        /// Kept with the operation but not used by Equals or GetHashCode.
        /// </summary>
        public AffectedGuest AffectedGuest { get; }

        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // Log text names the category but not the mode or the guest.
            base.AppendToStringBuilder(sb).Append(",cat. ", GuestCategoryIdString);
            return sb;
        }

        public bool Equals(ChangeGuestCategoryOperation other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // ActionId and AffectedGuest are not compared, so two operations from different
            // actions with the same category, guest and mode are equal.
            return GuestCategoryId.Equals(other.GuestCategoryId) && GuestId.Equals(other.GuestId) && Mode == other.Mode;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact runtime type before delegating to the typed Equals.
            if (obj.GetType() != GetType()) return false;
            return Equals((ChangeGuestCategoryOperation)obj);
        }

        public override int GetHashCode()
        {
            // Wraps instead of throwing when the multiplications overflow.
            unchecked
            {
                var hashCode = GuestCategoryId.GetHashCode();
                // Multiply-and-XOR over the same three fields that Equals compares, so equal
                // operations always get equal hash codes.
                hashCode = (hashCode*397) ^ GuestId.GetHashCode();
                hashCode = (hashCode*397) ^ (int) Mode;
                return hashCode;
            }
        }

        public static bool operator ==(ChangeGuestCategoryOperation left, ChangeGuestCategoryOperation right)
        {
            // The static object.Equals returns true for two nulls and false for one null, and only
            // then calls the overridden Equals.
            return Equals(left, right);
        }

        public static bool operator !=(ChangeGuestCategoryOperation left, ChangeGuestCategoryOperation right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Вариант действия с категорией <see cref="ChangeGuestCategoryOperation" />
        /// </summary>
        public enum ChangeCategoryMode
        {
            Add,
            Remove
        }
    }
}
