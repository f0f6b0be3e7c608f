/*
 * Client proxy for four lookups, each sending the authentication header and returning the reply as
 * XML: by cep, all pais entries, the estados of a siglaPais, and the cidades of a siglaPais and
 * siglaEstado pair.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Dravonix.Core.WebService.WebReferences.Geografia
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "GeografiaSoap", Namespace = "http://tempuri.org/")]
    public class Geografia : SoapHttpClientProtocol
    {
        /// <summary>
        /// Sent as the SOAP header of all four calls, so set it before the first one.
        /// </summary>
        public AuthenticationSoapHeader AuthenticationSoapHeaderValue { get; set; }

        public Geografia()
        {
            // Read from the UrlGeografia setting; one instance serves all four lookups.
            Url = Properties.Settings.Default.UrlGeografia;
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaCEP", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaCEP(string cep)
        {
            // The cep is sent exactly as passed, including any hyphen or spaces, leaving
            // normalisation to the server.
            object[] results = Invoke("WSConsultaCEP", new object[] { cep });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaPais", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaPais()
        {
            // An empty argument array still sends an empty WSConsultaPais wrapper element in the
            // body.
            object[] results = Invoke("WSConsultaPais", new object[] {  });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaEstado", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaEstado(string siglaPais)
        {
            object[] results = Invoke("WSConsultaEstado", new object[] { siglaPais });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaCidade", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaCidade(string siglaPais, string siglaEstado)
        {
            // siglaPais goes first, then siglaEstado, each in its own element named after the
            // parameter.
            object[] results = Invoke("WSConsultaCidade", new object[] { siglaPais, siglaEstado });
            return (XmlNode)results[0];
        }
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    [XmlRoot(Namespace = "http://tempuri.org/", IsNullable = false)]
    public class AuthenticationSoapHeader : SoapHeader
    {
        public string MAC { get; set; }

        public string Computador { get; set; }

        public string CodigoAcesso { get; set; }
    }
}
