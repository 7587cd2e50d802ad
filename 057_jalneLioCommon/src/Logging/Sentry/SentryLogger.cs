/*
 * Logger that forwards only Error, Fatal and WarnMessage calls to Sentry through a SharpRaven
 * RavenClient subclass; Debug, Trace, Info and every Warn overload do nothing. Nothing is sent
 * until Configure gets a non-empty token. Before that, or after a null or empty token, the client
 * field is null and each call is skipped via "?.". The client drops any packet matched by a
 * constructor filter, a Configure filter or a fixed list of exception type names. TryPushProperty
 * adds breadcrumbs, and each reporting call then restarts the trail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using jalneLio.Common;
using JetBrains.Annotations;
using Brarovo.Framework.Common;
using SharpRaven;
using SharpRaven.Data;


namespace jalneLio.Common.Logging.Sentry
{
  public sealed class SentryLogger:ILog
  {
    /// <summary>
    /// The lock is static, so Configure calls on all instances are serialized against one another.
    /// </summary>
    private static readonly object Lock= new object();
    
    public static string ProductHeader
    {
      get { return "ProductHeader"; }
    }

    public static string ClientCrmId
    {
      get { return "ClientCrmId"; }
    }

    public static string ClientOrganizationName
    {
      get { return "ClientOrganizationName"; }
    }

    /// <summary>
    /// Empty by default, so Configure can still Concat it when the parameterless constructor was
    /// used.
    /// </summary>
    private readonly IEnumerable<ISentryErrorFilter> preconfiguredIgnoredMessageFilters = new ISentryErrorFilter[0];

    
    private SentryProxy ravenProxyClient;


    public SentryLogger()
    {
    }

    public SentryLogger([NotNull] IEnumerable<string> ignoredMessagesFilters, IEnumerable<string> ignoredExceptionFilters)
    {
      // Message patterns get no exception pattern, and exception patterns get ".*" as their
      // message pattern so any message qualifies. The query is lazy: filters and their regexes are
      // built when Configure enumerates it, so a bad pattern throws there and fresh instances are
      // made on each Configure.
      preconfiguredIgnoredMessageFilters = ignoredMessagesFilters.Select(f => new SentryErrorFilter(f, null)).Union(ignoredExceptionFilters.Select(f => new SentryErrorFilter(".*", f)));
    }


    /// <summary>
    /// Replaces any previous client. Each environment entry becomes a tag on every event. When the
    /// token is non-empty, ignoredMessagesFilters and environment must be non-null, because Concat
    /// and foreach reject null.
    /// </summary>
    public void Configure([NotNull] string token, IEnumerable<SentryErrorFilter> ignoredMessagesFilters, Dictionary<string, string> environment)
    {
      lock (Lock)
      {
        if (!string.IsNullOrEmpty(token))
        {
          ravenProxyClient = new SentryProxy(token, ignoredMessagesFilters.Concat(preconfiguredIgnoredMessageFilters)) { Release = Util.GetVersion() };
          foreach (var item in environment)
            ravenProxyClient.Tags.Add(item.Key, item.Value);
        }
        else
          ravenProxyClient = null;
      }
    }

    public void Debug([NotNull] string message)
    {
    }

    public void Debug([NotNull] string messageTemplate, params object[] propertyValues)
    {
    }

    public bool IsDebugEnabled
    {
      get { return false; }
    }

    public ILogDebug IfDebug => null;

    public void Trace([NotNull] string message)
    {
    }

    public void Trace([NotNull] string messageTemplate, params object[] propertyValues)
    {
    }

    public bool IsTraceEnabled => false;

    /// <summary>
    /// Returns this logger only when IsInfoEnabled is set; even then the Info methods send nothing.
    /// </summary>
    public ILogInfo IfInfo => IsInfoEnabled ? this : null;

    public bool IsInfoEnabled { get; set; }

    public void Info([NotNull] string message)
    {
    }

    public void Info([NotNull] string messageTemplate, params object[] propertyValues)
    {
    }

    public void Warn([NotNull] string message)
    {
    }

    public void Warn([NotNull] string message, Exception exception)
    {
    }

    public void Warn([NotNull] string messageTemplate, params object[] propertyValues)
    {
    }

    public void Warn(Exception exception, string messageTemplate, params object[] propertyValues)
    {
    }

    public void Error([NotNull] string message)
    {
      // Capture hands the packet to SentryProxy.Send, where filters can drop it. RestartTrails
      // then begins a new breadcrumb trail, so pushed properties attach only to events up to this
      // one.
      ravenProxyClient?.Capture(new SentryEvent(message) { Level = ErrorLevel.Error });
      ravenProxyClient?.RestartTrails();
    }

    public void Error([NotNull] string message, Exception exception)
    {
      // The exception supplies the type, value and stack trace that the filters inspect; the
      // message is set alongside it.
      ravenProxyClient?.Capture(new SentryEvent(exception) { Message = message, Level = ErrorLevel.Error });
      ravenProxyClient?.RestartTrails();
    }

    public void Error([NotNull] string messageTemplate, params object[] propertyValues)
    {
      ravenProxyClient?.Capture(new SentryEvent(GetMessage(messageTemplate, propertyValues)) { Level = ErrorLevel.Error });
      ravenProxyClient?.RestartTrails();
    }

    public void Error(Exception exception, [NotNull] string messageTemplate, [NotNull] params object[] propertyValues)
    {
      ravenProxyClient?.Capture(new SentryEvent(exception) { Message = GetMessage(messageTemplate, propertyValues), Level = ErrorLevel.Error });
      ravenProxyClient?.RestartTrails();
    }

    public void Fatal([NotNull] string message)
    {
      ravenProxyClient?.Capture(new SentryEvent(message) { Level = ErrorLevel.Fatal });
      ravenProxyClient?.RestartTrails();
    }

    public void Fatal([NotNull] string message, Exception exception)
    {
      ravenProxyClient?.Capture(new SentryEvent(exception) { Message = message, Level = ErrorLevel.Fatal });
      ravenProxyClient?.RestartTrails();
    }

    public void Fatal([NotNull] string messageTemplate, params object[] propertyValues)
    {
      ravenProxyClient?.Capture(new SentryEvent(GetMessage(messageTemplate, propertyValues)) { Level = ErrorLevel.Fatal }) ;
      ravenProxyClient?.RestartTrails();
    }

    public void Fatal(Exception exception, [NotNull] string messageTemplate, [NotNull] params object[] propertyValues)
    {
      ravenProxyClient?.Capture(new SentryEvent(exception) { Message = GetMessage(messageTemplate, propertyValues), Level = ErrorLevel.Fatal });
      ravenProxyClient?.RestartTrails();
    }

    public void WarnMessage([NotNull] string message)
    {
      // This is the only method that reports at Warning level; the Warn overloads above send
      // nothing.
      ravenProxyClient?.Capture(new SentryEvent(message) { Level = ErrorLevel.Warning });
      ravenProxyClient?.RestartTrails();
    }

    public IDisposable TryPushProperty([NotNull] string key, [NotNull] string value)
    {
      // Returns null, so there is no scope to dispose. The breadcrumb stays until the next Error,
      // Fatal or WarnMessage call restarts the trail.
      ravenProxyClient?.AddTrail(new Breadcrumb(key) { Message = value });
      return null;
    }

    
    
    /// <summary>
    /// The template is not filled in. For example, "Id {0}" with values 42 and null gives
    /// "Template:[Id {0}] Values:[42][]", since appending null adds nothing.
    /// </summary>
    private static string GetMessage(string messageTemplate, object[] propertyValues)
    {
      var builder = new StringBuilder();
      builder.Append("Template:[");
      builder.Append(messageTemplate);
      builder.Append("] Values:");
      foreach (object propertyValue in propertyValues)
      {
        builder.Append("[");
        builder.Append(propertyValue);
        builder.Append("]");
      }
      return builder.ToString();
    }

    private class SentryProxy : RavenClient
    {
      private readonly ISentryErrorFilter[] messageFilters;

      
      /// <summary>
      /// Exact type names whose packets are dropped whatever the message says.
      /// </summary>
      private readonly ISentryErrorFilter[] ignoredExceptionsFilter =
      {
      new ExceptionTypeFilter("ApiException"),
      new ExceptionTypeFilter("FaultException"),
      new ExceptionTypeFilter("BusinessProcessException"),
      new ExceptionTypeFilter("TimeoutException"),
      new ExceptionTypeFilter("OperationCanceledException"),
      new ExceptionTypeFilter("ProcessRequestOnMainException"),
      new ExceptionTypeFilter("RabbitMqConnectionException"),
      new ExceptionTypeFilter("AlreadyClosedException"),
      new ExceptionTypeFilter("OperationInterruptedException")
    };

      
      public SentryProxy([NotNull] string accessToken, [NotNull] IEnumerable<ISentryErrorFilter> ignoredMessagesFilters) : base(accessToken)
      {
        // ToArray materializes the lazy filter query once, so the regexes are built once per
        // client rather than once per packet.
        messageFilters = ignoredMessagesFilters.Union(ignoredExceptionsFilter).ToArray();
      }

      protected override string Send(JsonPacket packet)
      {
        // If any filter matches, the method returns an empty string without calling base.Send, so
        // nothing is transmitted.
        if (messageFilters.Any(f => f.IsMatch(packet)))
          return string.Empty;

        return base.Send(packet);
      }
    }

    /// <summary>
    /// Matches when the message pattern matches and, if an exception pattern was given, at least
    /// one exception's value or stack trace text matches it. Patterns are unanchored, so (".*",
    /// "Timeout") matches any packet whose exception mentions Timeout.
    /// </summary>
    public class SentryErrorFilter : ISentryErrorFilter
    {
      private readonly Regex messageFilterRegex;
      private readonly Regex exceptionFilterRegex;
      
      public SentryErrorFilter(string messageFilterRegex, string exceptionFilterRegex)
      {
        this.messageFilterRegex = new Regex(messageFilterRegex, RegexOptions.Compiled);
        this.exceptionFilterRegex = !exceptionFilterRegex.IsNullOrEmpty() ? new Regex(exceptionFilterRegex, RegexOptions.Compiled) : null;
      }

      public bool IsMatch(JsonPacket packet)
      {
        // When an exception pattern is set, a packet without exceptions never matches.
        return messageFilterRegex.IsMatch(packet.Message) && (exceptionFilterRegex == null || (!packet.Exceptions.IsNullOrEmpty() && packet.Exceptions.Any(e => IsExceptionMatch(e, exceptionFilterRegex))));
      }

      private static bool IsExceptionMatch(SentryException e, Regex exceptionFilterRegex)
      {
        // && binds tighter than ||, so this reads as "value matches" or "stack trace text
        // matches".
        return e.Value != null && exceptionFilterRegex.IsMatch(e.Value) || e.Stacktrace != null && exceptionFilterRegex.IsMatch(e.Stacktrace.ToString());
      }
    }

    public class ExceptionTypeFilter : ISentryErrorFilter
    {
      private readonly string ignoredExceptionType;

      public ExceptionTypeFilter(string ignoredExceptionType)
      {
        this.ignoredExceptionType = ignoredExceptionType;
      }

      public bool IsMatch(JsonPacket packet)
      {
        // string.Equals is an exact, case-sensitive ordinal comparison, so namespace-qualified or
        // differently cased type names don't match.
        return packet.Exceptions != null && packet.Exceptions.Any(e => string.Equals(e.Type, ignoredExceptionType));
      }
    }

    private interface ISentryErrorFilter
    {
      bool IsMatch(JsonPacket packet);
    }
  }
}
