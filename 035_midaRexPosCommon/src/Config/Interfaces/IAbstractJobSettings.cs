/*
 * Common settings contract each scheduled job exposes; only its string-to-string data map is
 * writable.
 */
using System;
using System.Collections.Generic;

namespace midaRex.Pos.Common.Config.Interfaces
{
    public interface IAbstractJobSettings
    {
        Type JobType { get; }

        string Name { get; }

        int RefireCount { get; }

        IDictionary<string, string> DataItems { get; set; }
    }
}
