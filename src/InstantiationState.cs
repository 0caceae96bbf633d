/*
 * Lifecycle stages that the singleton registry can record for a type.
 */
namespace Torrimex.Navsuite.SingletonManagement
{
    public enum InstantiationState
    {
        NotInstantiated,
        Instantiating,
        Instantiated,
        Shutdown,
    }
}
