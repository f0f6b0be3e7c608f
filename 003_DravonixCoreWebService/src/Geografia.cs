/*
 * Queries the Geografia SOAP service for a postal code, for the countries, for the states of a
 * country, or for the cities of a state. Every query builds an AuthenticationSoapHeader, attaches
 * it to a new proxy from CriarGeografiaServiço, and then reads two elements from the XmlElement
 * reply. The text of mensagem is always copied to the out parameter. A status of 0 leads to
 * conversion into CepWS, Pais, Estado or Cidade objects, and any other status returns null. The
 * shorter overloads fill in the MAC and computer description from MacUtil.
 */
using System;
using Dravonix.Core.Util;
using Dravonix.Core.WebService.WebReferences.Geografia;
using System.Xml;
using Dravonix.Core.WebService.Classes;

namespace Dravonix.Core.WebService
{
    public static class Geografia
    {
		private static WebReferences.Geografia.Geografia CriarGeografiaServiço() 
		{
			return new WebReferences.Geografia.Geografia();
		}

		public static CepWS ConsultaCEP(string cep, string codigoAcesso, string MAC, string computador, out string mensagemRetorno)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var geografia = CriarGeografiaServiço();
			geografia.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)geografia.WSConsultaCEP(cep);

			// The message is read before the status check, so the caller gets it even when null is
			// returned. If either element is missing, the [0] lookup yields null and a
			// NullReferenceException is thrown.
			mensagemRetorno = xml.GetElementsByTagName("mensagem")[0].InnerText;

			// A status that is not numeric makes Convert.ToInt32 throw a FormatException.
			if (Convert.ToInt32(xml.GetElementsByTagName("status")[0].InnerText) == 0) 
				return CepWS.ConverteCEP(xml);

			return null;
		}

		/// <summary>
		/// The MAC and computer description are looked up again on every call.
		/// </summary>
		public static CepWS ConsultaCEP(string cep, string codigoAcesso, out string mensagemRetorno)
		{
			return ConsultaCEP(cep, codigoAcesso, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador(), out mensagemRetorno);
		}

		public static Pais[] ConsultaPais(string codigoAcesso, string MAC, string computador, out string mensagemRetorno)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var geografia = CriarGeografiaServiço();
			geografia.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)geografia.WSConsultaPais();

			mensagemRetorno = xml.GetElementsByTagName("mensagem")[0].InnerText;

			if (Convert.ToInt32(xml.GetElementsByTagName("status")[0].InnerText) == 0) 
			{
				// GetElementsByTagName searches all descendants, so every pais element anywhere in
				// the reply is converted, in document order.
				var paises = xml.GetElementsByTagName("pais");
				Pais[] resultado = null;
				// A success status with no pais elements still returns null, so null alone does
				// not separate failure from an empty result. Three pais elements give an array of
				// length 3.
				if(paises.Count > 0)
				{
					resultado = new Pais[paises.Count];

					for(var indice = 0; indice < paises.Count; indice++)
						resultado[indice] = Pais.ConvertePais((XmlElement)paises[indice]);
				}	

				return resultado;
			}

			return null;
		}

		public static Pais[] ConsultaPais(string codigoAcesso, out string mensagemRetorno)
		{
			return ConsultaPais(codigoAcesso, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador(), out mensagemRetorno);
		}

		public static Estado[] ConsultaEstado(string siglaPais, string codigoAcesso, string MAC, string computador, out string mensagemRetorno)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var geografia = CriarGeografiaServiço();
			geografia.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)geografia.WSConsultaEstado(siglaPais);

			mensagemRetorno = xml.GetElementsByTagName("mensagem")[0].InnerText;

			if (Convert.ToInt32(xml.GetElementsByTagName("status")[0].InnerText) == 0) 
			{
				// Follows the ConsultaPais pattern, matching estado elements, and returns null on
				// an empty list as well.
				var estados = xml.GetElementsByTagName("estado");
				Estado[] resultado = null;
				if(estados.Count > 0)
				{
					resultado = new Estado[estados.Count];

					for(var indice = 0; indice < estados.Count; indice++)
						resultado[indice] = Estado.ConverteEstado((XmlElement)estados[indice]);
				}	

				return resultado;
			}

			return null;
		}

		public static Estado[] ConsultaEstado(string siglaPais, string codigoAcesso, out string mensagemRetorno)
		{
			return ConsultaEstado(siglaPais, codigoAcesso, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador(), out mensagemRetorno);
		}

		public static Cidade[] ConsultaCidade(string siglaPais, string siglaEstado, string codigoAcesso, string MAC, string computador, out string mensagemRetorno)
		{
			var header = new AuthenticationSoapHeader();
			header.MAC = MAC;
			header.Computador = computador;
			header.CodigoAcesso = codigoAcesso;

			var geografia = CriarGeografiaServiço();
			geografia.AuthenticationSoapHeaderValue = header;

			var xml = (XmlElement)geografia.WSConsultaCidade(siglaPais, siglaEstado);

			mensagemRetorno = xml.GetElementsByTagName("mensagem")[0].InnerText;

			if (Convert.ToInt32(xml.GetElementsByTagName("status")[0].InnerText) == 0) 
			{
				// Follows the ConsultaPais pattern, matching cidade elements, and returns null on
				// an empty list as well.
				var cidades = xml.GetElementsByTagName("cidade");
				Cidade[] resultado = null;
				if(cidades.Count > 0)
				{
					resultado = new Cidade[cidades.Count];

					for(var indice = 0; indice < cidades.Count; indice++)
						resultado[indice] = Cidade.ConverteCidade((XmlElement)cidades[indice]);
				}	

				return resultado;
			}

			return null;
		}

		public static Cidade[] ConsultaCidade(string siglaPais, string siglaEstado, string codigoAcesso, out string mensagemRetorno)
		{
			return ConsultaCidade(siglaPais, siglaEstado, codigoAcesso, MacUtil.BuscarMacMaquina(), MacUtil.BuscarDescricaoComputador(), out mensagemRetorno);
		}
    }
}
