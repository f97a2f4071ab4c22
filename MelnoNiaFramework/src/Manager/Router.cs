/*
 * Abstract base whose subclasses turn each Request into a Response.
 */
using MelnoNia.Framework.Messaging;

namespace MelnoNia.Framework.Manager
{
    public abstract class Router
    {
        abstract public Response ProcessRequest(Request request);
    }
}
