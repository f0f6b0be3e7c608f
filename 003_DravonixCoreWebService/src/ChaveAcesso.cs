/*
 * Wraps the ChaveAcesso SOAP proxy. Each public call builds an AuthenticationSoapHeader from an
 * access code, a MAC and a computer description, attaches it to a fresh proxy from
 * CriarChaveAcessoServico, calls one web method and converts or inspects the XmlElement reply. The
 * shorter overloads fill in the MAC and computer description from MacUtil, and one of them uses
 * KEY_CHAVE_ACESSO as the access code. The login, IP, version and backup calls check IsConnected
 * first and return false or an empty string when offline. The constant is the only state the calls
 * share.
 */
using Dravonix.Core.Util;
using Dravonix.Core.WebService.WebReferences.ChaveAcesso;
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Dravonix.Core.WebService.Classes;
using System.Xml;

namespace Dravonix.Core.WebService
{
    public static class ChaveAcesso
    {
		/// <summary>
		/// Sent as the access code by the ConsultaChaveAcesso overload that takes only a CNPJ.
		/// </summary>
		public const string KEY_CHAVE_ACESSO = "KEY_CHAVE_ACESSO";

		/// <summary>
		/// Imported from wininet. IsConnected uses only the boolean result and discards the out
		/// flags.
		/// </summary>
		[DllImport("wininet.dll")]
		private static extern bool InternetGetConnectedState(out int Description, int ReservedValue);

		/// <summary>
		/// Each request gets its own proxy, so a header set for one call never carries over to the
		/// next.
		/// </summary>
		private static WebReferences.ChaveAcesso.ChaveAcesso CriarChaveAcessoServico() 
		{
			return new WebReferences.ChaveAcesso.ChaveAcesso();
		}

		public static ConsultaChaveAcesso ConsultaChaveAcesso(string codigoAcesso, string cnpj, string MAC, string computador) 
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			// The CNPJ is trimmed before sending, so a null cnpj throws here before any request is
			// made. The reply is cast to XmlElement and parsed by Classes.ConsultaChaveAcesso.
			return Classes.ConsultaChaveAcesso.ConverteConsultaChaveAcesso((XmlElement)chaveAcesso.WSConsultaChaveAcesso(cnpj.Trim()));
		}

		public static ConsultaChaveAcesso ConsultaChaveAcesso(string codigoAcesso, string cnpj) 
		{
			return ConsultaChaveAcesso(codigoAcesso, cnpj, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador());
		}

		public static ConsultaChaveAcesso ConsultaChaveAcesso(string cnpj) 
		{
			return ConsultaChaveAcesso(KEY_CHAVE_ACESSO, cnpj, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador());
		}

		public static ConsultaValidadeChaveAcesso ConsultaValidadeProduto(string codigoAcesso, int codigoProduto, string MAC, string computador)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			return ConsultaValidadeChaveAcesso.ConverteConsultaValidadeChaveAcesso((XmlElement)chaveAcesso.WSConsultaValidadeProduto(codigoProduto));
		}

		public static ConsultaValidadeChaveAcesso ConsultaValidadeProduto(string codigoAcesso, int codigoProduto)
		{
			return ConsultaValidadeProduto(codigoAcesso, codigoProduto, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador());
		}

		/// <summary>
		/// Returns false without contacting the service when IsConnected reports no connection.
		/// Otherwise the result comes from ConverteConsultaLoginAdministrador.
		/// </summary>
		public static bool AutenticacaoUsuario(string codigoAcesso, int codigoProduto, string MAC, string computador, string usuario, string senha)
		{
			if (!IsConnected())
				return false;

            var header = new AuthenticationSoapHeader();
            header.MAC = MAC;
            header.Computador = computador;
            header.CodigoAcesso = codigoAcesso;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			return ConverteConsultaLoginAdministrador((XmlElement)chaveAcesso.WSLoginAdministrador(usuario, senha));
		}
		
		/// <summary>
		/// Yields true only when the first element named mensagem reads exactly OK, case-sensitive.
		/// A missing element, or any exception from Header.ConverteHeader or the lookup, yields
		/// false.
		/// </summary>
		public static bool ConverteConsultaLoginAdministrador(XmlElement xml)
		{
			try
			{
				Header.ConverteHeader(xml);
				if (xml.GetElementsByTagName("mensagem")[0].InnerText.Equals("OK"))
                    return true;
			}
			catch 
			{
				return false;
			}

			return false;
		}

		public static bool ConsultaIPExterno(string cnpj, string ip)
		{
			if (!IsConnected())
				return false;

			var header = new AuthenticationSoapHeader();
			header.MAC = MacUtil.BuscarMacMaquina();
			header.Computador = MacUtil.BuscarDescricaoComputador();
			// The CNPJ itself is sent as the access code here, as it is in VerificaIPExterno,
			// ConsultaVersao and ConsultaBackup.
			header.CodigoAcesso = cnpj;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)chaveAcesso.WSConsultaIPExterno(cnpj, ip);

			// The reply is not inspected: true means the call returned without throwing, and any
			// exception from the proxy reaches the caller.
			return true;
		}

		public static string VerificaIPExterno(string cnpj)
		{
			var ip = "";
			if (!IsConnected())
				return ip;

			var header = new AuthenticationSoapHeader 
				{ 
					MAC = MacUtil.BuscarMacMaquina(), 
					Computador = MacUtil.BuscarDescricaoComputador(), 
					CodigoAcesso = cnpj
				};

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)chaveAcesso.WSVerificaIPExterno(cnpj);

			// The whole text content of the reply element is taken as the address.
			ip = xml.InnerText;

			return ip;
		}

		public static bool ConsultaVersao(string cnpj, string versao)
		{
			if (!IsConnected())
				return false;

			var header = new AuthenticationSoapHeader();
			header.MAC = MacUtil.BuscarMacMaquina();
			header.Computador = MacUtil.BuscarDescricaoComputador();
			header.CodigoAcesso = cnpj;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)chaveAcesso.WSConsultaVersao(cnpj, versao);

			return true;
		}

		public static bool ConsultaBackup(string cnpj, DateTime dataBackup)
		{
			if (!IsConnected())
				return false;

			var header = new AuthenticationSoapHeader();
			header.MAC = MacUtil.BuscarMacMaquina();
			header.Computador = MacUtil.BuscarDescricaoComputador();
			header.CodigoAcesso = cnpj;

			var chaveAcesso = CriarChaveAcessoServico();
			chaveAcesso.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)chaveAcesso.WSConsultaBackup(cnpj, dataBackup);

			return true;
		}

		/// <summary>
		/// Downloads a public IP-echo page and returns the text between the first "Address: " and
		/// the last "&lt;/body&gt;". Any failure returns an empty string.
		/// </summary>
		public static string GetIPExterno()
		{
			try
			{
				string externalIpString = null;
				using (WebResponse response = WebRequest.Create("http://checkip.dyndns.org/").GetResponse())
					using (StreamReader reader = new StreamReader(response.GetResponseStream()))
						externalIpString = reader.ReadToEnd();

				int i1 = externalIpString.IndexOf("Address: ");
				if (i1 < 0) return string.Empty;
				i1 += 9;
				// If "</body>" is absent, i2 is -1, Substring throws and the catch returns an
				// empty string.
				int i2 = externalIpString.LastIndexOf("</body>");
				externalIpString = externalIpString.Substring(i1, i2 - i1);
				return externalIpString;
			}
			catch
			{
				return string.Empty;
			}
		}

		#region INTERNET CONNECTED

		public static bool IsConnected()
		{
			int Description;
			return InternetGetConnectedState(out Description, 0);
		}

		#endregion
	}
}
