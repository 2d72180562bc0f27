/*
 * Data contract, with an empty XML namespace, for the certification service's results; Certificate
 * carries PEM text that Program.cs parses with CreateFromPem.
 */
namespace DalreRel.Desktop.CertificationWebApi {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="")]
    public partial class Response : object {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Status { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Certificate { get; set; }
    }
}
