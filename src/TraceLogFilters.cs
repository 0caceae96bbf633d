namespace Torrimex.Navsuite.TraceLoggingFilters
{
    /// <summary>
    /// The trace filters of the library, one an area.
    /// </summary>
    static public class TraceLogFilters
    {
        /// <summary>
        /// Logs each change of a singleton's instantiation state.
        /// </summary>
        static public readonly TraceLogFilter SingletonInstantiation = new TraceLogFilter(
            "SingletonInstantiation", "Singleton instantiation states");
    }
}
