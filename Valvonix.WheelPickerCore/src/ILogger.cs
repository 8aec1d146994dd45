/*
 * Defines the trace contract: a lazily built message, a per-call enable flag, and compiler-filled
 * caller member name and line.
 */
using System;
using System.Runtime.CompilerServices;

namespace Valvonix.WheelPickerCore
{
    public interface ILogger
    {
        bool TraceEnabled { get; set; }

        void Trace(
            Func<string> s,
            bool traceEnabled = true,
            [CallerMemberName]string method = null,
            [CallerLineNumber]int lineNumber = 0);
    }
}
