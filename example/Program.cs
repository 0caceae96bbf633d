/*
 * Runs the singleton registry through a short sequence with trace output on the console. It moves
 * Settings through two stages and leaves Catalog at one, prints each type's stage and the
 * registered names, then clears the registry and shuts it down.
 */
using System;
using System.Diagnostics;
using Torrimex.Navsuite.TraceLoggingFilters;

namespace Torrimex.Navsuite.SingletonManagement.Example
{
    /// <summary>
    /// Records the stages of two types of its own, with the trace log on.
    /// </summary>
    static public class Program
    {
        private class Settings
        {
        }

        private class Catalog
        {
        }

        static public void Main()
        {
            // Sends the trace line of each state change to the console, next to the printed
            // results.
            Trace.Listeners.Add(new ConsoleTraceListener());
            TraceLogFilters.SingletonInstantiation.TraceSwitch.Level = TraceLevel.Info;

            SingletonRegistry.SetInstantiationState(typeof(Settings), InstantiationState.Instantiating);
            SingletonRegistry.SetInstantiationState(typeof(Settings), InstantiationState.Instantiated);
            SingletonRegistry.SetInstantiationState(typeof(Catalog), InstantiationState.Instantiating);

            Console.WriteLine("Settings: " + SingletonRegistry.GetInstantiationState(typeof(Settings)));
            Console.WriteLine("Catalog: " + SingletonRegistry.GetInstantiationState(typeof(Catalog)));
            Console.WriteLine("Registered: " + string.Join(", ", new SingletonRegistry().GetRegisteredTypeNames()));

            SingletonRegistry.Clear();
            // Shutdown comes last, since the tests expect registry members to throw after it.
            SingletonRegistry.Shutdown();
        }
    }
}
