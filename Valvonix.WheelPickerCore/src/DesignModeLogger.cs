/*
 * Records trace messages in memory, each prefixed with the caller's member name and line number.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Valvonix.WheelPickerCore
{
    public class DesignModeLogger : ILogger
    {
        public bool TraceEnabled { get; set; }

        public void Trace(Func<string> s, bool traceEnabled = true, [CallerMemberName] string method = null, [CallerLineNumber] int lineNumber = 0)
        {
            // A message is kept when either the per-call flag or the instance switch is on, and
            // the delegate is invoked only then.
            if (traceEnabled || TraceEnabled)
            {
                Logs.Add($"{method}:{lineNumber} {s.Invoke()}");
            }
        }

        public readonly List<string>Logs = new List<string>();
    }
}
