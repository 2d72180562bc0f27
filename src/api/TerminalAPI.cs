/*
 * Queries registration status by posting an XML request built from the stored POS code and
 * wrapping the raw reply in a response object.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web;

using DalreRel.Desktop.Properties;

namespace DalreRel.Desktop.api
{
    public class TerminalAPI : WebAPI
    {
        private readonly String url;
        private readonly String posCode;

        public TerminalAPI(String url, X509Certificate2 certificate, String posCode) : base(certificate, "application/xml")
        {
            this.url = url;            
            this.posCode = posCode;
        }

        public RegistrationStatusResponse GetRegistrationStatus()
        {
            var request = new RegistrationStatusRequest(posCode);
            // Transport failures surface here as exceptions after Post's three attempts, not as a
            // response object.
            var response = Post(url, request.ToString());
            return new RegistrationStatusResponse(response);
        }
    }
}
