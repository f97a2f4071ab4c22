/*
 * Describes one input entry by property name, display text, input type, key and untyped value. The
 * strings start empty, the value starts null and editing is off.
 */
namespace MelnoNia.Framework.Models
{
    public class GenericNameClassValueInputPropertyModel
    {
        public string PropertyName { get; set; } = string.Empty;
        public string Display { get; set; } = string.Empty;
        public string InputType { get; set; } = string.Empty;
        public string Key { get; set; } = string.Empty;
        public object Value { get; set; } = null;
        public bool Editable { get; set; } = false;   
    }
}
