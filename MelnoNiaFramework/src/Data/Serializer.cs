/*
 * Declares the contract for converting between an object and a string, and an abstract base that
 * leaves both directions to subclasses such as the JSON and XML serializers.
 */
namespace MelnoNia.Framework.Data
{
    public interface ISerializer<T>
    {
        string Serialize(T data);
        T Deserialize(string data);
    }

    public abstract class Serializer<T> : ISerializer<T>
    {
        public abstract string Serialize(T data);
        public abstract T Deserialize(string data);
    }
}
