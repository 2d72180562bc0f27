/*
 * XML request body holding a POS code; ToString gives a bare element with no declaration or
 * namespace attributes, e.g.
 * <RegistrationStatusRequest><PosCode>T2</PosCode></RegistrationStatusRequest>.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DalreRel.Desktop.api
{
    public class RegistrationStatusRequest
    {
        public String PosCode { get; set; }

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor.
        /// </summary>
        public RegistrationStatusRequest()
        {
        }

        public RegistrationStatusRequest(String posCode)
        {
            PosCode = posCode;
        }

        public override String ToString()
        {
            var writer = new StringWriter();
            var namespaces = new XmlSerializerNamespaces();
            namespaces.Add("", "");
            // Disposing the XmlWriter flushes it, so writer is read only after this block.
            using (var xml = XmlWriter.Create(writer, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new XmlSerializer(typeof(RegistrationStatusRequest)).Serialize(xml, this, namespaces);
            }
            return writer.ToString();
        }
    }
}
