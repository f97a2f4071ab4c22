/*
 * Converts objects to XML text through a subclass that maps one object to one XElement and back.
 * Serialize wraps that element in an XDocument and returns its text. Deserialize parses the text
 * as a single element and hands it to the subclass. On null input or any error, both return an
 * empty string or default(T) instead of throwing.
 */
using System;
using System.Xml.Linq;

namespace MelnoNia.Framework.Data
{
    public interface IXmlSerializer<T> : ISerializer<T>
    {
        string ElementName { get; }
        XElement SerializeToElement(T data);
        T DeserializeFromElement(XElement data);
    }

    /// <summary>
    /// Inherits XmlUtility so subclasses can use its attribute and element helpers inside
    /// SerializeToElement and DeserializeFromElement.
    /// </summary>
    public abstract class XmlSerializer<T> : XmlUtility, IXmlSerializer<T>
    {
        public abstract string ElementName { get; }
        public abstract XElement SerializeToElement(T data);
        public abstract T DeserializeFromElement(XElement data);

        public virtual string Serialize(T data)
        {
            string buffer = string.Empty;
            if (data != null)
            {
                try
                {
                    // Build the XML document
                    XDocument xmlDocument = new XDocument();

                    // Serialize the data object
                    XElement serialElement = SerializeToElement(data);
                    // A null element from the subclass leaves the result empty, the same as an
                    // error.
                    if (serialElement != null)
                    {
                        xmlDocument.Add(serialElement);

                        // Convert to a string
                        buffer = xmlDocument.ToString();
                    }
                }
                catch (Exception)
                {
                    buffer = string.Empty;
                }
            }

            return buffer;
        }

        public virtual T Deserialize(string data)
        {
            T dataItem;
            try
            {
                // Null or malformed text makes XElement.Parse throw, which the catch turns into
                // default(T).
                XElement serialElement = XElement.Parse(data);
                dataItem = DeserializeFromElement(serialElement);
            }
            catch (Exception)
            {
                dataItem = default(T);
            }
            return dataItem;
        }
    }
}
