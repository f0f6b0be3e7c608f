/*
 * Client proxy with one operation. It posts a product code and eleven strings shaped like
 * Excessao's properties, attaches the authentication header, and returns the reply's text.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Dravonix.Core.WebService.WebReferences.Excessoes
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ExcessoesSoap", Namespace = "http://tempuri.org/")]
    public class Excessoes : SoapHttpClientProtocol
    {
        /// <summary>
        /// Set this before calling; it is sent as the SOAP header of WSEnvioExcessoes.
        /// </summary>
        public AuthenticationSoapHeader AuthenticationSoapHeaderValue { get; set; }

        public Excessoes()
        {
            Url = Properties.Settings.Default.UrlExcessoes;
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSEnvioExcessoes", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string WSEnvioExcessoes(int codigoProduto, string erro, string detalhes, string url, string stackTrace, string requestHost, string hostName, string userAgent, string urlReferrer, string userName, string method, string source)
        {
            // The array order must follow the method's parameter order because Invoke maps it
            // positionally; swapping url and stackTrace would send each value under the other's
            // element name.
            object[] results = Invoke("WSEnvioExcessoes", new object[] { codigoProduto, erro, detalhes, url, stackTrace, requestHost, hostName, userAgent, urlReferrer, userName, method, source });
            return (string)results[0];
        }
    }

    /// <summary>
    /// This is its own copy of the header type, so an instance from the ChaveAcesso or Geografia
    /// namespace can't be assigned here.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    [XmlRoot(Namespace = "http://tempuri.org/", IsNullable = false)]
    public class AuthenticationSoapHeader : SoapHeader
    {
        public string MAC { get; set; }

        public string Computador { get; set; }

        public string CodigoAcesso { get; set; }
    }
}
