/*
 * Forwards each trace call to every logger in a list, after checking its own gate once.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Valvonix.WheelPickerCore
{
    public class MultiLogger : ILogger
    {
        public readonly List<ILogger> Loggers;

        public bool TraceEnabled { get; set; }

        public MultiLogger(params ILogger[] loggers)
        {
            // The params array is copied into a new list, so later edits to that array do not
            // reach Loggers.
            Loggers = new List<ILogger>(loggers);
        }

        public void Trace(Func<string> s, bool traceEnabled = true, [CallerMemberName] string method = null, [CallerLineNumber] int lineNumber = 0)
        {
            if (traceEnabled || TraceEnabled)
            {
                foreach (var logger in Loggers)
                {
                    // The original per-call flag is passed on, so each child applies its own
                    // switch and invokes the delegate separately when it logs.
                    logger.Trace(s, traceEnabled, method, lineNumber);
                }
            }
        }
    }
}
