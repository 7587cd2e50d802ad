namespace jalneLio.Service.Contracts.Common
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Values are serialized by name; Average is pinned to zero and the rest follow in order.
    /// </summary>
    [DataContract]
    public enum AggregateFunction
    {
        [EnumMember]
        Average = 0,

        [EnumMember]
        Sum,

        [EnumMember]
        Count,

        [EnumMember]
        Max,

        [EnumMember]
        Min
    }

    /// <summary>
    /// Values carry no explicit numbers, so inserting or reordering members shifts the integers of
    /// every later member for any code that stores them as numbers. Only the text operators from
    /// StartsWith onward, plus IsSet and IsNotSet, are accepted by GetStringComparisonFunction.
    /// </summary>
    [DataContract]
    public enum FilterOperator
    {
        [EnumMember]
        IsLessThan,    //<

        [EnumMember]
        IsLessThanOrEqualTo,    //<=

        [EnumMember]
        IsEqualTo,  //==

        [EnumMember]
        IsNotEqualTo, //!=

        [EnumMember]
        IsGreaterThanOrEqualTo,  //>=

        [EnumMember]
        IsGreaterThan, //>

        [EnumMember]
        StartsWith, //начинается с

        [EnumMember]
        EndsWith,    //заканчивается на

        [EnumMember]
        Contains, //содержит

        /// <summary>
        /// Used with an array value; the enum conversion helpers produce this for several matches.
        /// </summary>
        [EnumMember]
        IsContainedIn, // входит в данное множество (сканкод имеет тип int, но может входить в данное множество)

        [EnumMember]
        DateIsNotEqual, //Дата не равна

        [EnumMember]
        DateIsEqual, //Дата равна

        [EnumMember]
        DateIsGreaterThanOrEqualTo, //Дата больше или равно

        [EnumMember]
        DateIsLessThan, //Дата меньше чем

        [EnumMember]
        IsNull,

        [EnumMember]
        BitwiseMultiplyNotZero, // битовое умножение "&" не равно нулю

        [EnumMember]
        BitwiseMultiplyZero, //битовое умножение "&" равно нулю

        [EnumMember]
        IsSet,

        [EnumMember]
        IsNotSet,

        [EnumMember]
        NotStartsWith,  //не начинается с

        [EnumMember]
        NotContains,    //не содержит

        [EnumMember]
        NotEndsWith     //не заканчивается на
    }
}
