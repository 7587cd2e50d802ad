namespace LoyaltyProgramEngine.Conditions
{
    //Не изменять нумерацию! Она явно определяется формулами для подсчёта.

    public enum CompareOperationType
    {
        Less = 1,

        LessOrEqual = 2,

        Greater = 3,

        GreaterOrEqual = 4,

        Equal = 5
    }

    /// <summary>
    /// Numbered and ordered differently from CompareOperationType, so a value of one enum must not
    /// be cast to the other.
    /// </summary>
    public enum CompareOperationTypeWithMultiply
    {
        Equal = 0,
        
        Greater,
        
        GreaterOrEqual,
        
        Less,

        LessOrEqual,

        Multiply
    }
}
