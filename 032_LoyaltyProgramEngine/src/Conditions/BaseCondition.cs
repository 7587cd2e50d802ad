/*
 * Base class for campaign conditions, holding typed settings and comparison helpers that
 * subclasses share. Each instance owns one CampaignItemSettings<T>, which loads values through the
 * virtual SetSettings, so a subclass can change how the editor's key/value form becomes a T.
 * CheckSum compares an order amount with the configured amount and returns a ConditionCheckResult
 * that can carry an activation multiplier. The overload that takes Multiply handles divisibility
 * itself and passes every other operation to the plain overload. GetOperation turns an operation
 * into its localized display text, and GetSettings builds a settings object from either the
 * key/value form or a JSON string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.Properties;
using Newtonsoft.Json;


namespace LoyaltyProgramEngine.Conditions
{
  /// <summary>
  /// T must be a reference type with a public parameterless constructor, because
  /// CampaignItemSettings creates empty T instances as defaults.
  /// </summary>
  public abstract class BaseCondition< T > : ICondition, IAppendableToStringBuilder, IActionSettingsConverter where T : class, IActionConditionSettings, new()
  {
    protected CampaignItemSettings< T > settings;
    /// <summary>
    /// Default conversion from the key/value form; an override applies to both Settings.SetSettings
    /// and GetSettings(Dictionary).
    /// </summary>
    protected virtual T SetSettings(Dictionary< string, string > values) => values.ToSettings< T >();

    protected BaseCondition()
    {
      // The method group binds to the most derived SetSettings override, and the delegate runs
      // only when settings are loaded later, not during construction.
      settings = new CampaignItemSettings< T >( SetSettings );
    }

    public Guid Id { get; set; }
    public CampaignItemSettings< T > Settings { get { return settings; } }
    /// <summary>
    /// Explicit interface view of the same settings object, so ICondition callers can reach the
    /// settings without knowing T.
    /// </summary>
    ICampaignItemSettings ICondition.Settings { get { return settings; } }
    /// <summary>
    /// Every condition has priority 1 unless a subclass overrides this.
    /// </summary>
    public virtual int Priority { get { return 1; } }

    /// <summary>
    /// False by default; CertificateSeriesCondition overrides it to true.
    /// </summary>
    public virtual bool SupportsSplitBill { get { return false; } }


    public override string ToString()
    {
      return AppendToStringBuilder( new StringBuilder() ).ToString();
    }

    public virtual StringBuilder AppendToStringBuilder( StringBuilder sb )
    {
      // Produces the concrete type name followed by the Id in parentheses.
      return sb.Append( GetType().Name, "(", Id.ToString(), ")" );
    }


    /// <summary>
    /// Maps each comparison onto the plain CheckSum and handles Multiply itself; an undefined enum
    /// value throws ArgumentOutOfRangeException.
    /// </summary>
    protected static ConditionCheckResult CheckSum( decimal sumToCheck, decimal conditionSum, CompareOperationTypeWithMultiply operationType, bool multiplicityEnabled, string conditionType )
    {
      switch( operationType )
      {
        case CompareOperationTypeWithMultiply.Equal:
          return CheckSum( sumToCheck, conditionSum, CompareOperationType.Equal, multiplicityEnabled, conditionType );
        case CompareOperationTypeWithMultiply.Greater:
          return CheckSum( sumToCheck, conditionSum, CompareOperationType.Greater, multiplicityEnabled, conditionType );
        case CompareOperationTypeWithMultiply.GreaterOrEqual:
          return CheckSum( sumToCheck, conditionSum, CompareOperationType.GreaterOrEqual, multiplicityEnabled, conditionType );
        case CompareOperationTypeWithMultiply.Less:
          return CheckSum( sumToCheck, conditionSum, CompareOperationType.Less, multiplicityEnabled, conditionType );
        case CompareOperationTypeWithMultiply.LessOrEqual:
          return CheckSum( sumToCheck, conditionSum, CompareOperationType.LessOrEqual, multiplicityEnabled, conditionType );
        case CompareOperationTypeWithMultiply.Multiply:
          // Multiply needs non-zero amounts and a remainder of 0. Sum 300 with condition 100 is
          // satisfied with multiplier 3 when multiplicity is on, or 1 when it is off. Condition 0
          // fails instead of dividing by zero, and sum 250 fails. The decimal-to-int cast throws
          // OverflowException if the quotient is outside the int range.
          return !( conditionSum != 0 && sumToCheck != 0 && sumToCheck % conditionSum == 0 ) ? 
            ConditionCheckResult.GetNotSatisfied( $"{conditionType}: actual={sumToCheck}, condition={operationType:G} {conditionSum}" ) 
            : ConditionCheckResult.GetSatisfied( ( int )( multiplicityEnabled ? sumToCheck / conditionSum : 1m ) );
        default:
          throw new ArgumentOutOfRangeException( nameof( operationType ), operationType, null );
      }
    }

    /// <summary>
    /// Only Greater and GreaterOrEqual can raise the multiplier above 1. An operation value outside
    /// the five cases leaves success false and gives a not-satisfied result instead of throwing.
    /// </summary>
    protected static ConditionCheckResult CheckSum( decimal sumToCheck, decimal conditionSum, CompareOperationType operationType, bool multiplicityEnabled, string conditionType )
    {
      var multiplier = 1;
      var success = false;
      switch( operationType )
      {
        case CompareOperationType.Less:
          success = sumToCheck < conditionSum;
          break;
        case CompareOperationType.LessOrEqual:
          success = sumToCheck <= conditionSum;
          break;
        case CompareOperationType.Greater:
          success = sumToCheck > conditionSum;
          // The quotient is truncated: sum 250 with condition 100 gives multiplier 2. A condition
          // of 0 or less keeps multiplier 1 and avoids dividing by zero.
          if( multiplicityEnabled && conditionSum > 0 )
            multiplier = ( int )( sumToCheck / conditionSum );
          break;
        case CompareOperationType.GreaterOrEqual:
          success = sumToCheck >= conditionSum;
          if( multiplicityEnabled && conditionSum > 0 )
            multiplier = ( int )( sumToCheck / conditionSum );
          break;
        case CompareOperationType.Equal:
          success = sumToCheck == conditionSum;
          break;
      }

      // The fail reason names the check, the actual amount and the enum name of the operation. For
      // example, with conditionType Sum it reads "Sum: actual=50, condition=GreaterOrEqual 100".
      return !success ? 
        ConditionCheckResult.GetNotSatisfied( $"{conditionType}: actual={sumToCheck}, condition={operationType:G} {conditionSum}" ) 
        : ConditionCheckResult.GetSatisfied( multiplier );
    }

    /// <summary>
    /// Returns the localized display text for an operation; unknown values throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    protected static string GetOperation( CompareOperationType operation )
    {
      switch( operation )
      {
        case CompareOperationType.Less:
          return Resources.CompareOperationLess;
        case CompareOperationType.LessOrEqual:
          return Resources.CompareOperationLessOrEqual;
        case CompareOperationType.Greater:
          return Resources.CompareOperationGreater;
        case CompareOperationType.GreaterOrEqual:
          return Resources.CompareOperationGreaterOrEqual;
        case CompareOperationType.Equal:
          return Resources.CompareOperationEqual;
        default:
          throw new ArgumentOutOfRangeException( nameof( operation ), operation, null );
      }
    }

    /// <summary>
    /// Same mapping as the overload above, plus the text for Multiply.
    /// </summary>
    protected static string GetOperation( CompareOperationTypeWithMultiply operation )
    {
      switch( operation )
      {
        case CompareOperationTypeWithMultiply.Less:
          return Resources.CompareOperationLess;
        case CompareOperationTypeWithMultiply.LessOrEqual:
          return Resources.CompareOperationLessOrEqual;
        case CompareOperationTypeWithMultiply.Greater:
          return Resources.CompareOperationGreater;
        case CompareOperationTypeWithMultiply.GreaterOrEqual:
          return Resources.CompareOperationGreaterOrEqual;
        case CompareOperationTypeWithMultiply.Equal:
          return Resources.CompareOperationEqual;
        case CompareOperationTypeWithMultiply.Multiply:
          return Resources.CompareOperationMultiply;
        default:
          throw new ArgumentOutOfRangeException( nameof( operation ), operation, null );
      }
    }

    /// <summary>
    /// Goes through the virtual SetSettings, so a subclass's custom parsing applies here as well.
    /// </summary>
    public IActionConditionSettings GetSettings( Dictionary< string, string > values )
    {
      return SetSettings( values );
    }

    /// <summary>
    /// Fills the settings from the key/value form of the editor: each key names a property of
    /// the settings, values are converted to its type; other properties keep their values.
    /// </summary>
    protected static void InitSettingsProperties( T settings, Dictionary< string, string > values )
    {
      // Every value is written as a JSON string token, so Json.NET's conversion from strings
      // decides how numbers, enums and GUIDs are read.
      var json = new Newtonsoft.Json.Linq.JObject();
      foreach( var pair in values )
        json[ pair.Key ] = pair.Value;
      JsonConvert.PopulateObject( json.ToString(), settings );
    }

    /// <summary>
    /// Deserializes the JSON directly into a new T and bypasses any SetSettings override.
    /// </summary>
    public IActionConditionSettings GetSettings( string actionSettings )
    {
      return JsonConvert.DeserializeObject< T >( actionSettings );
    }
  }
}
