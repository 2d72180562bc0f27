/*
 * Posts form-encoded payment requests with a client certificate through WebAPI's retrying Post.
 * One call fetches the text to sign for a payment ID, the other submits the resulting signature
 * for that ID.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Web;

using DalreRel.Desktop.Properties;

namespace DalreRel.Desktop.api
{
    public class LorvonexWebAPI : WebAPI
    {
        private readonly String url;
        private const String GET_SIGN = "/getsigntext";
        private const String SET_SIGN = "/setsign";

        public LorvonexWebAPI(String url, X509Certificate2 certificate) : base(certificate, "application/x-www-form-urlencoded")
        {
            this.url = url;            
        }

        public String GetSign(String paymentId) 
        {
            var request = "paymentid=" + paymentId;
            var response = Post(url + GET_SIGN, request);
            // The server answers "nok" on failure; any other body is returned as the text to sign.
            if (response == "nok") throw new ApplicationException(Resources.ERROR_PAYMENT_ERROR);
            return response;
        }

        public void SetSign(String paymentId, String sign)
        {
            // The signature is URL-encoded because it may contain characters such as '+' or '='
            // that would break the form body.
            var request = "paymentid=" + paymentId + "&sign=" + HttpUtility.UrlEncode(sign);
            var response = Post(url + SET_SIGN, request);
            // Only an exact "ok" counts as success.
            if (response != "ok") throw new ApplicationException(Resources.ERROR_PAYMENT_ERROR);
        }        
    }
}
