/*
 * Contract for reporting exceptions, optionally with string key-value properties.
 */
using System;
using System.Collections.Generic;

namespace SharedInterfacesShared.Diagnostic
{
    public interface ILogger
    {
        void TrackError(Exception ex);
        void TrackError(Exception ex, Dictionary<string, string> properties);
    }
}
