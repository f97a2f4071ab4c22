/*
 * Abstract service contract: Initialize and Start report success, Stop returns nothing.
 */
namespace MelnoNia.Framework
{
    public abstract class Servicer
    {
        abstract public bool Initialize();
        abstract public bool Start();
        abstract public void Stop();
    }
}
