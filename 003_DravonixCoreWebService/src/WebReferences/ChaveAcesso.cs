/*
 * Client proxy for a SOAP 1.1 document/literal service. Each method wraps its arguments in an
 * element named after the method, attaches whatever AuthenticationSoapHeaderValue holds as a SOAP
 * header, and posts to the Url read from settings. The reply comes back as raw XML for the caller
 * to read. All seven operations follow the same Invoke-and-cast pattern.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Serialization;

namespace Dravonix.Core.WebService.WebReferences.ChaveAcesso
{
    /// <summary>
    /// Marks the component as code, so Visual Studio opens it in the code editor rather than a
    /// designer. The binding namespace must match the service's, because request and reply element
    /// names are qualified with it.
    /// </summary>
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ChaveAcessoSoap", Namespace = "http://tempuri.org/")]
    public class ChaveAcesso : SoapHttpClientProtocol
    {
        /// <summary>
        /// Set this before any call; its MAC, Computador and CodigoAcesso travel in the SOAP header
        /// of every request this instance sends.
        /// </summary>
        public AuthenticationSoapHeader AuthenticationSoapHeaderValue { get; set; }

        public ChaveAcesso()
        {
            // The address is read once per instance; assigning Url afterwards redirects only this
            // object.
            Url = Properties.Settings.Default.UrlChaveAcesso;
        }

        /// <summary>
        /// The string must name a public member of this class that holds the header; otherwise the
        /// proxy fails with InvalidOperationException when first used.
        /// </summary>
        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaChaveAcesso", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaChaveAcesso(string cnpj)
        {
            // Invoke finds this method by name, maps the array positionally onto its parameters
            // and posts with the SOAPAction from the attribute. It throws SoapException on a fault
            // or WebException on a transport error, and results[0] is the single return value.
            object[] results = Invoke("WSConsultaChaveAcesso", new object[] { cnpj });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaValidadeProduto", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaValidadeProduto(int codigoProduto)
        {
            // The int is serialized as decimal text, so 42 becomes the text 42 inside a
            // codigoProduto element.
            object[] results = Invoke("WSConsultaValidadeProduto", new object[] { codigoProduto });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSLoginAdministrador", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSLoginAdministrador(string usuario, string senha)
        {
            object[] results = Invoke("WSLoginAdministrador", new object[] { usuario, senha });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaIPExterno", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaIPExterno(string cnpj, string ip)
        {
            object[] results = Invoke("WSConsultaIPExterno", new object[] { cnpj, ip });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSVerificaIPExterno", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSVerificaIPExterno(string cnpj)
        {
            object[] results = Invoke("WSVerificaIPExterno", new object[] { cnpj });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaVersao", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaVersao(string cnpj, string versao)
        {
            object[] results = Invoke("WSConsultaVersao", new object[] { cnpj, versao });
            return (XmlNode)results[0];
        }

        [SoapHeader("AuthenticationSoapHeaderValue")]
        [SoapDocumentMethod("http://tempuri.org/WSConsultaBackup", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public XmlNode WSConsultaBackup(string cnpj, System.DateTime dataBackup)
        {
            // XmlSerializer writes dataBackup as xs:dateTime text, time of day included.
            object[] results = Invoke("WSConsultaBackup", new object[] { cnpj, dataBackup });
            return (XmlNode)results[0];
        }
    }

    /// <summary>
    /// Serialized as an element with one child per non-null property. Excessoes and Geografia
    /// declare identically shaped but distinct types, so each client needs an instance of the type
    /// from its own namespace.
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
