/*
 * Reports an Excessao to the Excessoes SOAP service under the usual authentication header and
 * returns the service's string reply unchanged. The short overload takes the MAC and computer
 * description from MacUtil.
 */
using Dravonix.Core.Util;
using Dravonix.Core.WebService.Classes;
using Dravonix.Core.WebService.WebReferences.Excessoes;

namespace Dravonix.Core.WebService
{
    public static class WSExcessoes
    {
		public static string EnvioExcessao(int codigoProduto, string codigoAcesso, string MAC, string computador, Excessao excessao)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var excessoes = new Excessoes();
			excessoes.AuthenticationSoapHeaderValue = header;

			// The eleven Excessao fields are passed as positional arguments after codigoProduto,
			// so their order must match WSEnvioExcessoes. A null excessao throws here.
			return excessoes.WSEnvioExcessoes(codigoProduto, excessao.erro, excessao.detalhes,
			                           excessao.url, excessao.stackTrace,
			                           excessao.requestHost, excessao.hostName,
			                           excessao.userAgent, excessao.urlReferrer,
			                           excessao.userName, excessao.method,
			                           excessao.source);
		}
       
        public static string EnvioExcessao(int codigoProduto, string codigoAcesso, Excessao excessao)
        {
            return EnvioExcessao(codigoProduto, codigoAcesso, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador(), excessao);
        }
    }
}
