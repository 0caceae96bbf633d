/*
 * Tests the process-wide singleton registry through its static members: the stage kept for each
 * type, the default for unknown types, name snapshots, clearing, shutdown, and trace output that
 * follows the filter switch. Each test starts from an empty registry. Tests that change shared
 * state (the private registry field, the switch level, the listener list) restore it in finally
 * blocks, so later tests are unaffected.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Torrimex.Navsuite.TraceLoggingFilters;
using Xunit;

namespace Torrimex.Navsuite.SingletonManagement.Tests
{
    /// <summary>
    /// One class, so xunit runs the tests one at a time on the process-wide registry and switch.
    /// </summary>
    public class SingletonRegistryTests
    {
        /// <summary>
        /// xunit builds a new instance for each test, so this clear runs before every test and
        /// drops the types left by the previous one.
        /// </summary>
        public SingletonRegistryTests()
        {
            SingletonRegistry.Clear();
        }

        [Fact]
        public void SetThenGetGivesEachTypeItsOwnStage()
        {
            SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Instantiating);
            SingletonRegistry.SetInstantiationState(typeof(Uri), InstantiationState.Instantiated);
            // Setting string a second time is expected to replace its earlier stage, while Uri
            // keeps its own.
            SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Shutdown);

            Assert.Equal(InstantiationState.Shutdown, SingletonRegistry.GetInstantiationState(typeof(string)));
            Assert.Equal(InstantiationState.Instantiated, SingletonRegistry.GetInstantiationState(typeof(Uri)));
        }

        [Fact]
        public void UnregisteredTypeIsNotInstantiated()
        {
            SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Instantiated);

            Assert.Equal(InstantiationState.NotInstantiated, SingletonRegistry.GetInstantiationState(typeof(Uri)));
        }

        [Fact]
        public void RegisteredTypeNamesAreASnapshot()
        {
            SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Instantiated);
            SingletonRegistry.SetInstantiationState(typeof(Uri), InstantiationState.Instantiating);

            string[] names = new SingletonRegistry().GetRegisteredTypeNames();
            SingletonRegistry.SetInstantiationState(typeof(Version), InstantiationState.Instantiating);

            // Sorting makes the comparison independent of the order of the names. Version was
            // registered after the call, so it must not appear.
            Array.Sort(names);
            Assert.Equal(new[] { "System.String", "System.Uri" }, names);
        }

        [Fact]
        public void ClearForgetsEveryType()
        {
            SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Instantiated);

            SingletonRegistry.Clear();

            Assert.Empty(new SingletonRegistry().GetRegisteredTypeNames());
            Assert.Equal(InstantiationState.NotInstantiated, SingletonRegistry.GetInstantiationState(typeof(string)));
        }

        [Fact]
        public void MembersThrowAfterShutdown()
        {
            // Saves the private static field by reflection so the finally block can restore it for
            // the tests that run later.
            FieldInfo registry = typeof(SingletonRegistry).GetField("_InstantiatedSingletons", BindingFlags.NonPublic | BindingFlags.Static);
            object registered = registry.GetValue(null);
            try
            {
                SingletonRegistry.Shutdown();

                Assert.Throws<ArgumentNullException>(() => SingletonRegistry.GetInstantiationState(typeof(string)));
            }
            finally
            {
                registry.SetValue(null, registered);
            }
        }

        [Fact]
        public void TraceLogFollowsTheSwitchLevel()
        {
            TraceSwitch traceSwitch = TraceLogFilters.SingletonInstantiation.TraceSwitch;
            TraceLevel level = traceSwitch.Level;
            StringWriter log = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(log);
            Trace.Listeners.Add(listener);
            try
            {
                traceSwitch.Level = TraceLevel.Off;
                SingletonRegistry.SetInstantiationState(typeof(string), InstantiationState.Instantiating);
                Assert.Equal("", log.ToString());

                traceSwitch.Level = TraceLevel.Info;
                SingletonRegistry.SetInstantiationState(typeof(Uri), InstantiationState.Instantiating);
                // Trace.WriteLine with a category writes the switch's display name, a colon and
                // the message. Here the test expects the stage followed by the type's full name.
                Assert.Equal("SingletonInstantiation: Instantiating System.Uri" + Environment.NewLine, log.ToString());

                traceSwitch.Level = TraceLevel.Verbose;
                SingletonRegistry.SetInstantiationState(typeof(Uri), InstantiationState.Instantiated);
                // At Verbose, the output only has to name the registry method.
                Assert.Contains("SingletonRegistry.SetInstantiationState", log.ToString());
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                // Removing the listener and restoring the saved level put the process-wide trace
                // state back as it was.
                traceSwitch.Level = level;
            }
        }
    }
}
