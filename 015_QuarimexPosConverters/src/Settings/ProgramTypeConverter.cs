/*
 * Converts a loyalty program type between three enums: from the server settings contract to the
 * domain, from the domain to the loyalty program engine, and from the engine back to the domain.
 * Each direction is a switch over the same five members, matched by name: Stamp, Discount, Wallet,
 * DiscountWalletOnly and DiscountWalletBalance. An unlisted value throws
 * ArgumentOutOfRangeException. A member added to one of these enums needs a case in every switch
 * that reads that enum, or it fails at run time.
 */
using System;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace Quarimex.Pos.Converters.Settings
{
    public static class ProgramTypeConverter
    {
        /// <summary>
        /// Converts from the server contract to the domain, for example turning the contract's
        /// Wallet into the domain's Wallet.
        /// </summary>
        public static global::Quarimex.Pos.Domain.BO.ProgramType ToBo(this ProgramType programType)
        {
            switch (programType)
            {
                case ProgramType.Stamp:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Stamp;
                case ProgramType.Discount:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Discount;
                case ProgramType.Wallet:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Wallet;
                case ProgramType.DiscountWalletOnly:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletOnly;
                case ProgramType.DiscountWalletBalance:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletBalance;
                // Reached by any contract value outside the five members.
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }

        /// <summary>
        /// Converts from the domain to the engine, the reverse direction of EngineToBo.
        /// </summary>
        public static global::LoyaltyProgramEngine.Context.ProgramType ToEngine(this global::Quarimex.Pos.Domain.BO.ProgramType programType)
        {
            switch (programType)
            {
                case global::Quarimex.Pos.Domain.BO.ProgramType.Stamp:
                    return global::LoyaltyProgramEngine.Context.ProgramType.Stamp;
                case global::Quarimex.Pos.Domain.BO.ProgramType.Discount:
                    return global::LoyaltyProgramEngine.Context.ProgramType.Discount;
                case global::Quarimex.Pos.Domain.BO.ProgramType.Wallet:
                    return global::LoyaltyProgramEngine.Context.ProgramType.Wallet;
                case global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletOnly:
                    return global::LoyaltyProgramEngine.Context.ProgramType.DiscountWalletOnly;
                case global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletBalance:
                    return global::LoyaltyProgramEngine.Context.ProgramType.DiscountWalletBalance;
                // A domain value unknown to this switch throws instead of being passed to the
                // engine.
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }

        /// <summary>
        /// Works on nullable values. A null input returns null without reaching the switch, so only
        /// a present but unlisted value throws.
        /// </summary>
        public static global::Quarimex.Pos.Domain.BO.ProgramType? EngineToBo(this global::LoyaltyProgramEngine.Context.ProgramType? programType)
        {
            if (!programType.HasValue) {
                return null;
            }
            // At this point HasValue is true, so GetValueOrDefault returns the value actually
            // held, not the default.
            switch (programType.GetValueOrDefault()) {
                case global::LoyaltyProgramEngine.Context.ProgramType.Stamp:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Stamp;
                case global::LoyaltyProgramEngine.Context.ProgramType.Discount:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Discount;
                case global::LoyaltyProgramEngine.Context.ProgramType.Wallet:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.Wallet;
                case global::LoyaltyProgramEngine.Context.ProgramType.DiscountWalletOnly:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletOnly;
                case global::LoyaltyProgramEngine.Context.ProgramType.DiscountWalletBalance:
                    return global::Quarimex.Pos.Domain.BO.ProgramType.DiscountWalletBalance;
                // The exception reports the nullable input itself as the offending value.
                default:
                    throw new ArgumentOutOfRangeException("programType", programType, null);
            }
        }
    }
}
