using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// A <see cref="RequestLogger"/> that also collects named parameters of the request; the
    /// names are the members of <typeparamref name="TParams"/>.
    /// </summary>
    public abstract class RequestLogger<TParams> : RequestLogger where TParams : struct, Enum
    {
        private readonly List<KeyValuePair<TParams, object>> loggedParams = new List<KeyValuePair<TParams, object>>();

        protected RequestLogger(ILog log) : base(log)
        {
        }

        protected RequestLogger(ILog log, string area) : base(log, area)
        {
        }

        /// <summary>A parameter added again replaces its earlier value.</summary>
        public void AddLoggedParam(TParams param, object value)
        {
            loggedParams.RemoveAll(p => p.Key.Equals(param));
            loggedParams.Add(new KeyValuePair<TParams, object>(param, value));
        }

        /// <summary>"Name=value" pairs in the order added, joined by "; ", e.g. "Attempt=2".</summary>
        protected string GetLoggedMethodParamsAsStr()
        {
            return string.Join("; ", loggedParams.Select(p => p.Key + "=" + p.Value));
        }
    }
}
