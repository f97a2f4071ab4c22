/*
 * Describes one input entry by display text, input type and key, plus an untyped value that starts
 * null, with editing off.
 */
namespace MelnoNia.Framework.Models
{
    public class GenericNameClassValueInputData
    {
        public string Display { get; set; } = string.Empty;
        public string InputType { get; set; } = string.Empty;
        public string Key { get; set; } = string.Empty;
        public object Value { get; set; } = null;
        public bool Editable { get; set; } = false;
    }
}
