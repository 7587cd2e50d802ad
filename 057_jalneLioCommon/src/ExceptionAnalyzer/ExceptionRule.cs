/*
 * One classification rule: up to three regular expressions tested against an exception's type
 * name, message and stack trace, plus the group, priority and code used to select and report it.
 */
using System;
using System.Text.RegularExpressions;

namespace jalneLio.Common.ExceptionAnalyzer
{
    public class ExceptionRule
    {
        public ExceptionRule(Guid id, string typePattern, string messagePattern, string stackTracePattern, int ruleGroup, short priority, string code)
        {
            Id = id;
            TypePattern = typePattern;
            MessagePattern = messagePattern;
            StackTracePattern = stackTracePattern;
            RuleGroup = ruleGroup;
            Priority = priority;
            Code = code;
        }

        public Guid Id { get; }

        public string TypePattern { get; }

        public string MessagePattern { get; }

        public string StackTracePattern { get; }

        public int RuleGroup { get; }

        public short Priority { get; }

        public string Code { get; }

        /// <summary>
        /// A null pattern acts as a wildcard, and every non-null pattern must match, so a rule with
        /// all three null matches any exception. Regex.IsMatch finds matches anywhere unless the
        /// pattern is anchored, and it throws on null input, such as the null StackTrace of an
        /// exception that was never thrown.
        /// </summary>
        public bool Match(Exception ex)
        {
            return (TypePattern == null || Regex.IsMatch(ex.GetType().ToString(), TypePattern))
            && (MessagePattern == null || Regex.IsMatch(ex.Message, MessagePattern))
            && (StackTracePattern == null || Regex.IsMatch(ex.StackTrace, StackTracePattern));
        }
    }
}
