// Stand-in for the certification, payment (Lorvonex) and terminal servers: plain HTTP on 127.0.0.1, state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml.Linq;

public class Stub
{
    private static readonly XNamespace SOAP = "http://schemas.xmlsoap.org/soap/envelope/";
    private readonly HttpListener listener = new HttpListener();
    private readonly X509SignatureGenerator authority = X509SignatureGenerator.CreateForRSA(RSA.Create(), RSASignaturePadding.Pkcs1);
    private readonly Dictionary<String, String> certificates = new Dictionary<String, String>();
    private readonly HashSet<String> received = new HashSet<String>();
    private readonly HashSet<String> payments;

    public Stub(int port, params String[] payments)
    {
        this.payments = new HashSet<String>(payments);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public static void Main(String[] args)
    {
        new Stub(int.Parse(args[0]), args.Skip(1).ToArray());
        Console.WriteLine("Stand-in listening on http://127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    private void Listen()
    {
        while (true)
        {
            var context = listener.GetContext();
            try
            {
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var form = HttpUtility.ParseQueryString(body);
                var id = form["paymentid"];
                var path = context.Request.Url.AbsolutePath;
                var answer = path switch
                {
                    "/certification" => Certification(XElement.Parse(body).Element(SOAP + "Body").Elements().First()),
                    "/terminal" => new XElement("RegistrationStatusResponse", new XElement("Status", Status(XElement.Parse(body).Element("PosCode").Value))).ToString(),
                    "/lorvonex/getsigntext" => payments.Contains(id) ? "Sign payment " + id : "nok",
                    "/lorvonex/setsign" => !String.IsNullOrEmpty(form["sign"]) && payments.Remove(id) ? "ok" : "nok",
                    _ => throw new FileNotFoundException(path)
                };
                context.Response.ContentType = path == "/terminal" ? "application/xml" : (answer.StartsWith("<") ? "text/xml" : "text/plain") + "; charset=utf-8";
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(answer));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    private String Certification(XElement call)
    {
        var operation = call.Name.LocalName;
        var terminal = call.Element("TerminalID").Value;
        String message = null;
        certificates.TryGetValue(terminal, out var certificate);
        if (operation == "CertificateSignRequest")
        {
            try
            {
                var request = CertificateRequest.LoadSigningRequestPem(call.Element("CSR").Value, HashAlgorithmName.SHA256, CertificateRequestLoadOptions.Default, RSASignaturePadding.Pkcs1);
                certificates[terminal] = request.Create(new X500DistinguishedName("CN=Stand-in CA"), authority, DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(1), RandomNumberGenerator.GetBytes(8)).ExportCertificatePem();
                received.Remove(terminal);
            }
            catch (CryptographicException e)
            {
                message = "Unreadable CSR: " + e.Message;
            }
        }
        else if (certificate == null)
            message = "No certificate issued to " + terminal;
        else if (operation == "CertificateReceived")
            received.Add(terminal);
        var result = new XElement(operation + "Result",
            new XElement("Certificate", operation == "GetCertificate" ? certificate : null),
            new XElement("Message", message),
            new XElement("Status", Status(terminal)));
        return new XElement(SOAP + "Envelope", new XElement(SOAP + "Body", new XElement(operation + "Response", result))).ToString();
    }

    private String Status(String terminal)
    {
        return !certificates.ContainsKey(terminal) ? "NONE" : received.Contains(terminal) ? "VALID" : "NEED_UPDATE";
    }
}
