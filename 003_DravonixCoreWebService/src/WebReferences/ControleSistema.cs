/*
 * Client proxy for six operations that, unlike the other web references, send no authentication
 * header; each passes codigoAcesso as its first argument instead. Two return booleans, one returns
 * a ConfiguracaoSistemaEmpresa, and three return nothing. Those three still wait for the reply, so
 * a fault surfaces as a SoapException.
 */
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Dravonix.Core.WebService.WebReferences.ControleSistema
{
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "ControleSistemaSoap", Namespace = "http://tempuri.org/")]
    public class ControleSistema : SoapHttpClientProtocol
    {
        /// <summary>
        /// Only the address is set up here. Because there is no header property, adding a header
        /// later needs both a public member and a matching SoapHeader attribute on each method.
        /// </summary>
        public ControleSistema()
        {
            Url = Properties.Settings.Default.UrlControleSistema;
        }

        [SoapDocumentMethod("http://tempuri.org/ExisteAtualizacao", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ExisteAtualizacao(string codigoAcesso)
        {
            object[] results = Invoke("ExisteAtualizacao", new object[] { codigoAcesso });
            // The reply's xs:boolean text (true, false, 1 or 0) is deserialized to a bool, which
            // this cast unboxes.
            return (bool)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/ExisteConfiguracaoSistemaEmpresa", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public bool ExisteConfiguracaoSistemaEmpresa(string codigoAcesso)
        {
            object[] results = Invoke("ExisteConfiguracaoSistemaEmpresa", new object[] { codigoAcesso });
            return (bool)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/EnviarConfiguracaoSistema", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void EnviarConfiguracaoSistema(string codigoAcesso, ConfiguracaoSistema configuracao)
        {
            // configuracao is serialized under the parameter's name, so the server receives an
            // element called configuracao.
            Invoke("EnviarConfiguracaoSistema", new object[] { codigoAcesso, configuracao });
        }

        [SoapDocumentMethod("http://tempuri.org/ReceberConfiguracaoSistemaEmpresa", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public ConfiguracaoSistemaEmpresa ReceberConfiguracaoSistemaEmpresa(string codigoAcesso)
        {
            object[] results = Invoke("ReceberConfiguracaoSistemaEmpresa", new object[] { codigoAcesso });
            // The deserializer builds the result from the ReceberConfiguracaoSistemaEmpresaResult
            // element as the type declared in this namespace.
            return (ConfiguracaoSistemaEmpresa)results[0];
        }

        [SoapDocumentMethod("http://tempuri.org/EnviarConfiguracaoSistemaEmpresa", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void EnviarConfiguracaoSistemaEmpresa(string codigoAcesso, ConfiguracaoSistemaEmpresa configuracao)
        {
            Invoke("EnviarConfiguracaoSistemaEmpresa", new object[] { codigoAcesso, configuracao });
        }

        [SoapDocumentMethod("http://tempuri.org/EnviarEstadoAtualizacaoConcluido", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void EnviarEstadoAtualizacaoConcluido(string codigoAcesso)
        {
            Invoke("EnviarEstadoAtualizacaoConcluido", new object[] { codigoAcesso });
        }
    }

    /// <summary>
    /// Both types have no members, so they serialize as empty elements, and any child elements in a
    /// reply are skipped when reading.
    /// </summary>
    [XmlType(Namespace = "http://tempuri.org/")]
    public class ConfiguracaoSistema
    {
    }

    [XmlType(Namespace = "http://tempuri.org/")]
    public class ConfiguracaoSistemaEmpresa
    {
    }
}
