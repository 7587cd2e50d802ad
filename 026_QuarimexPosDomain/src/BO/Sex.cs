/*
 * Guest sex, where 0 means the value was not specified.
 */
namespace Quarimex.Pos.Domain.BO
{
    public enum Sex
    {
        NotSpecified = 0,
        Male,
        Female
    }
}
