namespace DalreRel.Desktop.CertificationWebApi {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="", ConfigurationName="CertificationWebApi.CertificationWebApi")]
    public interface CertificationWebApi {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/GetStatus", ReplyAction="urn:CertificationWebApi/GetStatusResponse")]
        Response GetStatus(string Id, string TerminalID, string Email, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/GetStatus", ReplyAction="urn:CertificationWebApi/GetStatusResponse")]
        System.Threading.Tasks.Task<Response> GetStatusAsync(string Id, string TerminalID, string Email, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/CertificateSignRequest", ReplyAction="urn:CertificationWebApi/CertificateSignRequestResponse")]
        Response CertificateSignRequest(string Id, string TerminalID, string Email, string Password, string CSR, string CheckSum);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/CertificateSignRequest", ReplyAction="urn:CertificationWebApi/CertificateSignRequestResponse")]
        System.Threading.Tasks.Task<Response> CertificateSignRequestAsync(string Id, string TerminalID, string Email, string Password, string CSR, string CheckSum);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/GetCertificate", ReplyAction="urn:CertificationWebApi/GetCertificateResponse")]
        Response GetCertificate(string Id, string TerminalID, string Email, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/GetCertificate", ReplyAction="urn:CertificationWebApi/GetCertificateResponse")]
        System.Threading.Tasks.Task<Response> GetCertificateAsync(string Id, string TerminalID, string Email, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/CertificateReceived", ReplyAction="urn:CertificationWebApi/CertificateReceivedResponse")]
        Response CertificateReceived(string Id, string TerminalID, string Email, string Password);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:CertificationWebApi/CertificateReceived", ReplyAction="urn:CertificationWebApi/CertificateReceivedResponse")]
        System.Threading.Tasks.Task<Response> CertificateReceivedAsync(string Id, string TerminalID, string Email, string Password);
    }
}
