/*
 * Helpers for reading and writing XML attributes and child elements with fallbacks instead of
 * exceptions. The SetAttributeValue overloads build an XAttribute, generating a unique name when
 * none is given. The typed GetAttributeValue overloads look up an attribute and parse it. They
 * return the caller's default when the element, name or attribute is missing or the text does not
 * parse. GetElementValue does the same for a child element's text.
 */
using System;
using System.Xml.Linq;

namespace MelnoNia.Framework.Data
{
    public class XmlUtility
    {
        public XAttribute SetAttributeValue(string xName, string attributeValue)
        {
            if (null == attributeValue)
                attributeValue = string.Empty;

            // An empty name gets "_" and a new Guid string (an XML name cannot begin with a digit),
            // so the attribute name differs on every call and cannot be read back by a fixed name.
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }

        /// <summary>
        /// Value types cannot be null, so only the name needs a fallback here and in the overloads
        /// below.
        /// </summary>
        public XAttribute SetAttributeValue(string xName, int attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }
        /// <summary>
        /// LINQ to XML writes a bool as lowercase "true" or "false"; Boolean.TryParse in the
        /// matching getter accepts either case.
        /// </summary>
        public XAttribute SetAttributeValue(string xName, bool attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }
        /// <summary>
        /// The value is read back by the DateTime getter, which uses DateTime.TryParse.
        /// </summary>
        public XAttribute SetAttributeValue(string xName, DateTime attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }

        public XAttribute SetAttributeValue(string xName, Guid attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }
        public XAttribute SetAttributeValue(string xName, DateTimeOffset attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }

        /// <summary>
        /// Calls with an int, bool, DateTime, Guid or DateTimeOffset bind to the non-generic
        /// overloads above, since C# prefers them on a tie. The matching getter
        /// GetAttributeValue&lt;E&gt; parses its text with Enum.Parse, so only enum values
        /// round-trip through this pair.
        /// </summary>
        public XAttribute SetAttributeValue<E>(string xName, E attributeValue)
        {
            if (string.IsNullOrEmpty( xName ))
                xName = "_" + Guid.NewGuid().ToString();

            return new XAttribute(xName, attributeValue);
        }

        /// <summary>
        /// An attribute that exists with empty text returns empty, not defaultValue; only a missing
        /// attribute falls back.
        /// </summary>
        public string GetAttributeValue(XElement element, string attributeName, string defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                XAttribute attrib = element.Attribute(attributeName);
                if (attrib != null)
                    attributeValue = attrib.Value;
            }

            return attributeValue;
        }

        /// <summary>
        /// Unparsable text also falls back: for example, "abc" gives defaultValue instead of an
        /// exception.
        /// </summary>
        public Guid GetAttributeValue(XElement element, string attributeName, Guid defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                XAttribute attrib = element.Attribute(attributeName);
                if (attrib != null && Guid.TryParse(attrib.Value, out Guid guidId))
                    attributeValue = guidId;
            }

            return attributeValue;
        }

        /// <summary>
        /// Int32.TryParse uses the current culture: "42" gives 42, while "4.2" or empty text gives
        /// defaultValue.
        /// </summary>
        public int GetAttributeValue(XElement element, string attributeName, int defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                var attrib = element.Attribute(attributeName);
                if (attrib != null && Int32.TryParse(attrib.Value, out int intValue))
                    attributeValue = intValue;
            }

            return attributeValue;
        }

        public bool GetAttributeValue(XElement element, string attributeName, bool defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                var attrib = element.Attribute(attributeName);
                if (attrib != null && Boolean.TryParse(attrib.Value, out bool boolValue))
                    attributeValue = boolValue;
            }

            return attributeValue;
        }

        /// <summary>
        /// DateTime.TryParse is culture-dependent, so the same text can parse differently, or fall
        /// back to defaultValue, under another culture.
        /// </summary>
        public DateTime GetAttributeValue(XElement element, string attributeName, DateTime defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                var attrib = element.Attribute(attributeName);
                if (attrib != null && DateTime.TryParse(attrib.Value, out DateTime dateValue))
                    attributeValue = dateValue;
            }

            return attributeValue;
        }

        public DateTimeOffset GetAttributeValue(XElement element, string attributeName, DateTimeOffset defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                var attrib = element.Attribute(attributeName);
                if (attrib != null && DateTimeOffset.TryParse(attrib.Value, out DateTimeOffset dateOffsetValue))
                    attributeValue = dateOffsetValue;
            }

            return attributeValue;
        }

        /// <summary>
        /// This getter does not fall back on bad text. Enum.Parse throws for a name that is not a
        /// member of E, matching case-sensitively. It also throws when E is not an enum type.
        /// </summary>
        public E GetAttributeValue<E>(XElement element, string attributeName, E defaultValue)
        {
            var attributeValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(attributeName))
            {
                var attrib = element.Attribute(attributeName);
                if (attrib != null)
                {
                    var enumString = attrib.Value;
                    attributeValue = (E)Enum.Parse(typeof(E), enumString);
                }
            }

            return attributeValue;
        }

        /// <summary>
        /// Only the first child with that name is read. Its Value joins all descendant text: for
        /// example, &lt;b&gt;x&lt;c&gt;y&lt;/c&gt;&lt;/b&gt; gives "xy".
        /// </summary>
        public string GetElementValue(XElement element, string elementName, string defaultValue)
        {
            var elementValue = defaultValue;
            if (element != null && !string.IsNullOrEmpty(elementName))
            {
                XElement subElement = element.Element(elementName);
                if (subElement != null)
                    elementValue = subElement.Value;
            }

            return elementValue;
        }

    }
}
