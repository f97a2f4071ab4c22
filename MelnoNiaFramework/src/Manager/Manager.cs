/*
 * Declares the abstract lifecycle a manager supplies (initialize, run, start and stop) and the
 * server and router it holds as overridable protected properties.
 */
using MelnoNia.Framework.Server;

namespace MelnoNia.Framework.Manager
{
    public abstract class Manager
    {
        // Components
        abstract public bool Initialize();
        abstract public void Run();
        abstract public bool Start();
        abstract public void Stop();

        virtual protected Server.Server Server { get; set; }
        virtual protected Router Router { get; set; }
    }
}
