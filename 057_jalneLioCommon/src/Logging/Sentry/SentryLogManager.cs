/*
 * Hands out the one SentryLogger it was given for every request; the requested type or name never
 * affects the result.
 */
using System;
using JetBrains.Annotations;


namespace jalneLio.Common.Logging.Sentry
{
  public class SentryLogManager : ILogManager
  {
    private readonly SentryLogger logger;

    
    public SentryLogManager(SentryLogger logger)
    {
      this.logger = logger;
    }

    public ILog GetLogger(Type type)
    {
      return logger;
    }

    public ILog GetLogger(string name)
    {
      return logger;
    }
  }
}
