/*
 * Describes one input entry by display text, input type and key, with editing off by default.
 */
namespace MelnoNia.Framework.Models
{
    public class GenericNameClassInputData
    {
        public string Display { get; set; } = string.Empty;
        public string InputType { get; set; } = string.Empty;
        public string Key { get; set; } = string.Empty;
        public bool Editable { get; set; } = false;
    }
}
