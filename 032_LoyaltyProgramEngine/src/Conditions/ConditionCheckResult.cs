/*
 * Immutable result of a condition check: whether it is satisfied, an optional activation count and
 * a fail reason for logs. Plain satisfied results and fixed failures are shared static instances,
 * while results with a multiplier or a formatted reason are created per call. Implicit conversions
 * to and from bool let checks be written as boolean expressions.
 */
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Conditions
{
  public sealed class ConditionCheckResult : IConditionCheckResult, IAppendableToStringBuilder
  {
    /// <summary>
    /// Public reason texts, reused by the matching NotSatisfied instances below.
    /// </summary>
    public const string GuestNotSetReason = "GuestId is null";
    public const string GuestHasNoUserWalletReason = "Guest has no wallet in selected program";
    public const string SplitBillReason = "Order was split";


    /// <summary>
    /// Shared instances with no activation count and no reason; GetSatisfied() and the bool
    /// conversion return them instead of allocating.
    /// </summary>
    private static readonly ConditionCheckResult SimpleSatisfied = new ConditionCheckResult( true );
    private static readonly ConditionCheckResult SimpleNotSatisfied = new ConditionCheckResult( false );

    private ConditionCheckResult( bool satisfied )
    {
      IsSatisfied = satisfied;
    }

    /// <summary>
    /// Any result that carries a reason is a failure.
    /// </summary>
    private ConditionCheckResult( string notSatisfiedReason )
    {
      IsSatisfied = false;
      LogFailReason = notSatisfiedReason;
    }

    public bool IsSatisfied { get; }
    /// <summary>
    /// Null unless the result was built by GetSatisfied(int); the text output treats null as 1.
    /// </summary>
    public int? ActivationsCount { get; private set; }
    public string LogFailReason { get; }
    /// <summary>
    /// No member of this class sets it, so it stays false here.
    /// </summary>
    public bool IgnoreForMultiplier { get; private set; }

    public static ConditionCheckResult GetResult( bool success, string failReason )
    {
      return success ? GetSatisfied() : GetNotSatisfied( failReason );
    }

    public static ConditionCheckResult GetResult( bool success, string failReasonFormat, params object[] args )
    {
      return success ? GetSatisfied() : GetNotSatisfied( failReasonFormat, args );
    }

    public static ConditionCheckResult GetSatisfied()
    {
      return SimpleSatisfied;
    }

    /// <summary>
    /// Always a new instance, because the count differs per call; GetSatisfied(3) prints
    /// "Satisfied: 3".
    /// </summary>
    public static ConditionCheckResult GetSatisfied( int multiplier )
    {
      return new ConditionCheckResult( true )
      {
        ActivationsCount = multiplier
      };
    }

    public static ConditionCheckResult GetNotSatisfied( string failReason )
    {
      return new ConditionCheckResult( failReason );
    }

    /// <summary>
    /// Formats immediately with string.Format, so a format string with more placeholders than args
    /// throws FormatException.
    /// </summary>
    public static ConditionCheckResult GetNotSatisfied( string failReasonFormat, params object[] args )
    {
      return new ConditionCheckResult( string.Format( failReasonFormat, args ) );
    }

    /// <summary>
    /// false maps to the shared failure, whose LogFailReason is null.
    /// </summary>
    public static implicit operator ConditionCheckResult( bool success )
    {
      return success ? SimpleSatisfied : SimpleNotSatisfied;
    }

    /// <summary>
    /// Reads IsSatisfied directly, so converting a null reference throws NullReferenceException.
    /// </summary>
    public static implicit operator bool( ConditionCheckResult value )
    {
      return value.IsSatisfied;
    }

    public override string ToString()
    {
      return AppendToStringBuilder( new StringBuilder() ).ToString();
    }

    public StringBuilder AppendToStringBuilder( StringBuilder sb )
    {
      return IsSatisfied 
        ? sb.Append( "Satisfied: ", ActivationsCount.GetValueOrDefault( 1 ).ToString() )
        : sb.Append( "NOT satisfied (", LogFailReason, ")" );
    }

    /// <summary>
    /// Preallocated failures with fixed reasons, used by conditions for common cases of missing
    /// data.
    /// </summary>
    public static class NotSatisfied
    {
      public static readonly ConditionCheckResult GuestNotSet = new ConditionCheckResult( GuestNotSetReason );
      public static readonly ConditionCheckResult GuestHasNoUserWallet = new ConditionCheckResult( GuestHasNoUserWalletReason );
      public static readonly ConditionCheckResult SplitBill = new ConditionCheckResult( SplitBillReason );

      public static readonly ConditionCheckResult DeliveryIsNull = new ConditionCheckResult( "delivery is null" );
      public static readonly ConditionCheckResult NoReferrer = new ConditionCheckResult( "Guest has no referrer" );
      public static readonly ConditionCheckResult NoCertificate = new ConditionCheckResult( "No certificate in the context" );
      public static readonly ConditionCheckResult NoCoupons = new ConditionCheckResult( "No coupons are registered in the context" );
      public static readonly ConditionCheckResult NoBirthday = new ConditionCheckResult("birthday not defined");
      public static readonly ConditionCheckResult ConditionNumberToCheckIsZero = new ConditionCheckResult( "Condition number to check is 0, while comparison is Multiply" );
      public static readonly ConditionCheckResult CustomPeriodsNotImplemented = new ConditionCheckResult( "Custom periods are not implemented yet." );
    }
  }
}
