using System.Xml;
using System.Xml.Linq;

namespace Selnetix.Comm.Helper
{
    /// <summary>
    /// The XmlDocument extensions.
    /// </summary>
    public static class XmlDocumentExtensions
    {
        #region Public methods

        /// <param name="document">
        /// The document.
        /// </param>
        /// <returns>
        /// The <see cref="XDocument"/>.
        /// </returns>
        public static XDocument ToXDocument(this XmlDocument document)
        {
            // LoadOptions.None drops insignificant whitespace and keeps no line information.
            return ToXDocument(document, LoadOptions.None);
        }

        /// <param name="document">
        /// The document.
        /// </param>
        /// <param name="options">
        /// The options.
        /// </param>
        /// <returns>
        /// The <see cref="XDocument"/>.
        /// </returns>
        public static XDocument ToXDocument(this XmlDocument document, LoadOptions options)
        {
            // The reader walks the DOM nodes directly, with no text serialization in between.
            using (var nodeReader = new XmlNodeReader(document))
            {
                // Load reads everything before the using block disposes the reader.
                return XDocument.Load(nodeReader, options);
            }
        }

        /// <summary>
        /// The to xml document.
        /// </summary>
        /// <param name="xDocument">
        /// The x document.
        /// </param>
        /// <returns>
        /// The <see cref="XmlDocument"/>.
        /// </returns>
        public static XmlDocument ToXmlDocument(this XDocument xDocument)
        {
            // PreserveWhitespace defaults to false, so whitespace-only text nodes are dropped on
            // load.
            var xmlDocument = new XmlDocument();
            // The reader is closed before the new document is returned.
            using (var xmlReader = xDocument.CreateReader())
            {
                xmlDocument.Load(xmlReader);
            }

            return xmlDocument;
        }

        #endregion
    }

}
