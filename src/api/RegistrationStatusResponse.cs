/*
 * Parses an XML registration status reply into its Status enum value.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace DalreRel.Desktop.api
{
    public class RegistrationStatusResponse
    {
        public RegStatus Status { get; set; }

        public RegistrationStatusResponse()
        {
        }

        public RegistrationStatusResponse(String response)
        {
            var serializer = new XmlSerializer(typeof(RegistrationStatusResponse));
            // Expects a RegistrationStatusResponse root whose Status text names a RegStatus
            // member; an unknown name or another root makes Deserialize throw
            // InvalidOperationException.
            Status = ((RegistrationStatusResponse)serializer.Deserialize(new StringReader(response))).Status;
        }
    }
}
