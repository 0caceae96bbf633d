using System.Diagnostics;

namespace Torrimex.Navsuite.TraceLoggingFilters
{
    /// <summary>
    /// Writes the trace lines of one area to the System.Diagnostics trace listeners, governed by
    /// a TraceSwitch named after the area.
    /// </summary>
    public class TraceLogFilter
    {
        public readonly TraceSwitch TraceSwitch;

        public TraceLogFilter(string name, string description)
        {
            TraceSwitch = new TraceSwitch(name, description);
        }

        /// <summary>
        /// Writes the line when the switch is at the given level or above.
        /// </summary>
        public void WriteLine(TraceLevel traceLevel, string message)
        {
            if (TraceSwitch.Level >= traceLevel)
            {
                WriteLine(message);
            }
        }

        /// <summary>
        /// Writes the line whatever the switch; the caller checks it first.
        /// </summary>
        public void WriteLine(string message)
        {
            Trace.WriteLine(message, TraceSwitch.DisplayName);
        }
    }
}
