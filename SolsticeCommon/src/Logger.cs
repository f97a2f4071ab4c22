using MelnoNia.Framework.Utility;

namespace Solstice.Common
{
    /// <summary>
    /// Writes a line to the QuickLogger under the REST tag.
    /// </summary>
    public static class Logger
    {
        public static void Log(string message)
        {
            QuickLogger.WriteLog(message, QuickLogger.LogTag.REST);
        }
    }
}
