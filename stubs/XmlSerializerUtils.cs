// Stand-in for the maker's Torvimex.Utilities library, which can't be had: only the member the
// dock calls, written from its callers.
using System.Xml;

namespace Torvimex.Utilities
{
    /// <summary>
    /// Reads values out of XML documents.
    /// </summary>
    public static class XmlSerializerUtils
    {
        /// <summary>
        /// The text of the first element named elementName, or string.Empty when there is none.
        /// The reader is closed afterwards.
        /// </summary>
        public static string RetrieveXmlElementValue(XmlReader reader, string elementName)
        {
            using (reader)
            {
                return reader.ReadToFollowing(elementName) ? reader.ReadElementContentAsString() : string.Empty;
            }
        }
    }
}
