/*
 * Writes a debug message as one line to standard output.
 */
namespace MelnoNia.Framework
{
    public class Diagnostics
    {
        public static void DebugOut(string message)
        {
            System.Console.WriteLine(message);
        }
    }
}
