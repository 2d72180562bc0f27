/*
 * Takes a server base URL, terminal id and payment id, certifies the terminal with a new RSA key,
 * then uses the issued certificate with that key for a registration status query and to sign the
 * payment's text. The certification calls run in order: status, sign request, fetch,
 * acknowledgement, status.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.Text;
using DalreRel.Desktop.api;
using DalreRel.Desktop.CertificationWebApi;

String url = args[0], terminal = args[1], payment = args[2];
var key = RSA.Create(2048);
var csr = new CertificateRequest("CN=" + terminal, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
// The checksum is the uppercase hex SHA-256 of the CSR's UTF-8 PEM text.
var checkSum = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(csr)));
var service = new ChannelFactory<CertificationWebApi>(new BasicHttpBinding(), new EndpointAddress(url + "/certification")).CreateChannel();
Print("GetStatus", service.GetStatus("1", terminal, "", ""));
Print("CertificateSignRequest", service.CertificateSignRequest("2", terminal, "", "", csr, checkSum));
var issued = service.GetCertificate("3", terminal, "", "");
Print("GetCertificate", issued);
Print("CertificateReceived", service.CertificateReceived("4", terminal, "", ""));
Print("GetStatus", service.GetStatus("5", terminal, "", ""));
// CopyWithPrivateKey throws if the issued certificate's public key does not match key.
var certificate = X509Certificate2.CreateFromPem(issued.Certificate).CopyWithPrivateKey(key);
Console.WriteLine("Certificate: " + certificate.Subject);

Console.WriteLine("Registration status: " + new TerminalAPI(url + "/terminal", certificate, terminal).GetRegistrationStatus().Status);

var lorvonex = new LorvonexWebAPI(url + "/lorvonex", certificate);
var text = lorvonex.GetSign(payment);
Console.WriteLine("Text to sign: " + text);
// Sends the Base64 PKCS#1 v1.5 SHA-256 signature of the UTF-8 text.
lorvonex.SetSign(payment, Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(text), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)));
Console.WriteLine("Payment " + payment + " signed");

static void Print(String operation, Response response)
{
    Console.WriteLine(operation + ": " + response.Status + " " + response.Message);
}
