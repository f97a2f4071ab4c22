/*
 * Wraps a single read-write boolean in a class with one property.
 */
namespace MelnoNia.DataModels
{
    public class BoolValueModel
    {
        public bool Value { get; set; }
    }
}
