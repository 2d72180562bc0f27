/*
 * Sends POST requests that carry a client certificate and returns the response body as text,
 * retrying failed attempts. Subclasses fix the content type once through the constructor and call
 * Post. Post wraps MakeRequest in up to three attempts. MakeRequest writes the body, accepts the
 * server only when TLS validation reports no errors, and decodes the reply by its declared
 * charset.
 */
using System;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Serialization;

using DalreRel.Desktop.Properties;

namespace DalreRel.Desktop.api
{
    public abstract class WebAPI
    {
        private const int TRY_COUNT = 3;
        private readonly X509Certificate2 certificate;
        private readonly String contentType;

        public WebAPI(X509Certificate2 certificate, String contentType)
        {
            this.certificate = certificate;
            this.contentType = contentType;
        }

        protected String Post(String uri, String message)
        {
            // In the worst case, attempts 1 and 2 fail and each sleeps 3 s, then attempt 3's
            // exception propagates, so a dead endpoint costs about 6 s plus three request
            // failures.
            for (int i = 1; i <= TRY_COUNT; i++)
            {
                try
                {
                    return MakeRequest(uri, message);
                }
                catch (Exception e)
                {
                    if (i == TRY_COUNT)
                        throw e;
                    Thread.Sleep(3000);
                }
            }
            return null;
        }

        private String MakeRequest(String uri, String message)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
            request.Method = "POST";
            request.ContentType = contentType;

            request.ClientCertificates.Add(certificate);

            request.ServerCertificateValidationCallback =
                (sender, serverCertificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;

            // The body is written as ASCII, so callers must pre-encode any non-ASCII values.
            using (StreamWriter writer = new StreamWriter(request.GetRequestStream(), Encoding.ASCII))
            {
                writer.Write(message);
            }

            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            // This falls back to UTF-8 when the response declares no charset.
            Encoding encode = String.IsNullOrEmpty(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet);
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encode))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
