/*
 * Selects which order items a payment covers: all of them, only the selected ones, or all except
 * the selected ones.
 */
namespace LoyaltyProgramEngine
{
    public enum WhatToPay
    {
        All = 0,
        OnlySelected,
        AllExceptSelected
    }
}
