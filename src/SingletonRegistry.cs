/*
 * Keeps, for each singleton type, its current InstantiationState in one static dictionary keyed by
 * the type's full name. Every read and write locks on that dictionary, so concurrent callers never
 * see a partly updated entry. SetInstantiationState writes each change to the
 * singleton-instantiation trace filter, adding a stack trace when that switch is verbose, and then
 * stores the new state. A type that has never been recorded reads back as NotInstantiated. Clear
 * empties the table, and Shutdown empties it and then drops the dictionary itself.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Torrimex.Navsuite.SingletonManagement
{
    /// <summary>
    /// Provides central registry for Singletons.
    /// Exists so that SingletonBase can Shutdown all 
    /// registered Singletons when an Application shutsdown
    /// </summary>
    public class SingletonRegistry
    {
        /// <summary>
        /// Maps Type.FullName to the last state set for that type, and is shared by all callers
        /// because it is static.
        /// </summary>
        static private Dictionary<string, InstantiationState> _InstantiatedSingletons = new Dictionary<string, InstantiationState>();

        static public void SetInstantiationState(Type singletonType, InstantiationState instantiationState)
        {
            string singletonTypeName = singletonType.FullName;
            lock (_InstantiatedSingletons)
            {
                // Starts at NotInstantiated, so a type seen for the first time is handled like one
                // that was never set.
                InstantiationState currentInstantiationState = InstantiationState.NotInstantiated;
                if (_InstantiatedSingletons.ContainsKey(singletonTypeName))
                {
                    currentInstantiationState = _InstantiatedSingletons[singletonTypeName];
                }

                Torrimex.Navsuite.TraceLoggingFilters.TraceLogFilters.SingletonInstantiation.WriteLine(
                    TraceLevel.Info, instantiationState + " " + singletonTypeName);

                // If trace switch is set to verbose include stack !
                if (TraceLoggingFilters.TraceLogFilters.SingletonInstantiation.TraceSwitch.TraceVerbose)
                {
                    Torrimex.Navsuite.TraceLoggingFilters.TraceLogFilters.SingletonInstantiation.WriteLine(new StackTrace().ToString());
                }

                // Adds a key when none exists; any type already present, even one marked
                // NotInstantiated, is overwritten in place.
                if (currentInstantiationState == InstantiationState.NotInstantiated && !_InstantiatedSingletons.ContainsKey(singletonTypeName))
                {
                    _InstantiatedSingletons.Add(singletonTypeName, instantiationState);
                }
                else
                {
                    _InstantiatedSingletons[singletonTypeName] = instantiationState;
                }                
            }
        }

        static public InstantiationState GetInstantiationState(Type singletonType)
        {
            string singletonTypeName = singletonType.FullName;
            lock (_InstantiatedSingletons)
            {
                if (_InstantiatedSingletons.ContainsKey(singletonTypeName))
                {
                    return _InstantiatedSingletons[singletonTypeName];
                }
            }            
            
            return InstantiationState.NotInstantiated;
        }

        public string[] GetRegisteredTypeNames()
        {
            lock (_InstantiatedSingletons)
            {
                // Copies the keys while holding the lock, so the returned array is a snapshot that
                // later changes do not affect.
                string[] singletonNames =  new string[_InstantiatedSingletons.Count];                
                _InstantiatedSingletons.Keys.CopyTo(singletonNames, 0);
                return singletonNames;
            }
        }

        static public void Clear()
        {
            lock(_InstantiatedSingletons)
            {
                _InstantiatedSingletons.Clear();
            }
        }

        static public void Shutdown()
        {
            Clear();
            _InstantiatedSingletons = null;
        }
    }
}
