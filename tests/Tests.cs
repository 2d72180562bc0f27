/*
 * xUnit tests that start an in-process Stub on a free loopback port for each test instance, with
 * P1 as its only payment, and drive the certification, terminal and payment clients against it. A
 * self-signed CN=T0 certificate is the client certificate for the terminal and payment clients.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using DalreRel.Desktop.api;
using DalreRel.Desktop.CertificationWebApi;
using Xunit;

public class Tests
{
    private readonly String url = "http://127.0.0.1:" + FreePort();
    private readonly CertificationWebApi service;
    private readonly X509Certificate2 certificate = new CertificateRequest("CN=T0", RSA.Create(), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddDays(1));

    public Tests()
    {
        new Stub(new Uri(url).Port, "P1");
        service = new ChannelFactory<CertificationWebApi>(new BasicHttpBinding(), new EndpointAddress(url + "/certification")).CreateChannel();
    }

    /// <summary>
    /// Binding port 0 lets the OS pick a free port, which is read and released so the Stub can bind
    /// it.
    /// </summary>
    private static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    /// <summary>
    /// Runs sign request, fetch and acknowledgement in that order with an empty checksum and
    /// returns the issued PEM; the acknowledgement moves the stub's status from NEED_UPDATE to
    /// VALID.
    /// </summary>
    private String Certify(String terminal)
    {
        var csr = new CertificateRequest("CN=" + terminal, RSA.Create(), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
        service.CertificateSignRequest("1", terminal, "", "", csr, "");
        var issued = service.GetCertificate("2", terminal, "", "").Certificate;
        service.CertificateReceived("3", terminal, "", "");
        return issued;
    }

    [Fact]
    public void CertificationIssuesCertificateForCsrSubject()
    {
        Assert.Equal("NONE", service.GetStatus("0", "T1", "", "").Status);
        Assert.Equal("CN=T1", X509Certificate2.CreateFromPem(Certify("T1")).Subject);
        Assert.Equal("VALID", service.GetStatus("4", "T1", "", "").Status);
    }

    [Fact]
    public void RegistrationStatusFollowsCertification()
    {
        var terminal = new TerminalAPI(url + "/terminal", certificate, "T2");
        Assert.Equal(RegStatus.NONE, terminal.GetRegistrationStatus().Status);
        Certify("T2");
        Assert.Equal(RegStatus.VALID, terminal.GetRegistrationStatus().Status);
    }

    [Fact]
    public void PaymentIsSigned()
    {
        var lorvonex = new LorvonexWebAPI(url + "/lorvonex", certificate);
        Assert.Contains("P1", lorvonex.GetSign("P1"));
        lorvonex.SetSign("P1", "a+b=");
    }

    [Fact]
    public void PaymentErrorsThrow()
    {
        var lorvonex = new LorvonexWebAPI(url + "/lorvonex", certificate);
        // P2 is not a stub payment, so the stub answers nok; the test expects that to surface as
        // an ApplicationException.
        Assert.Equal("Payment error", Assert.Throws<ApplicationException>(() => lorvonex.GetSign("P2")).Message);
        lorvonex.SetSign("P1", "a");
        // The first SetSign removed P1 from the stub, so repeating it gets nok.
        Assert.Throws<ApplicationException>(() => lorvonex.SetSign("P1", "a"));
        var watch = Stopwatch.StartNew();
        // A freshly freed port has no listener; the test expects a WebException only after at
        // least six seconds.
        Assert.Throws<WebException>(() => new LorvonexWebAPI("http://127.0.0.1:" + FreePort(), certificate).GetSign("P1"));
        Assert.True(watch.Elapsed >= TimeSpan.FromSeconds(6));
    }
}
