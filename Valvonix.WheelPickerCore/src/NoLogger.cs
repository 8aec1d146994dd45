/*
 * Supplies one shared logger that discards every trace call without invoking the message delegate.
 */
using System;
using System.Runtime.CompilerServices;

namespace Valvonix.WheelPickerCore
{
    public class NoLogger : ILogger
    {
        public static readonly ILogger Instance = new NoLogger();

        /// <summary>
        /// With the constructor private, Instance is the only way to obtain this logger.
        /// </summary>
        private NoLogger()
        {
        }

        public bool TraceEnabled { get; set; }

        public void Trace(Func<string> s, bool traceEnabled = true, [CallerMemberName] string method = null, [CallerLineNumber] int lineNumber = 0)
        {
        }
    }
}
