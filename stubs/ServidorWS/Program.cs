// Stand-in for the maker's web services, which can't be had here, and for checkip.dyndns.org.
// A small SOAP 1.1 (document/literal) server on HttpListener, by default on http://+:8080/:
//   ChaveAcesso.asmx     licence server: always refuses (status 1), and WSLoginAdministrador is never "OK".
//   Geografia.asmx       looks countries, states, cities and CEPs up in geografia.xml beside this program.
//   ControleSistema.asmx keeps, per codigoAcesso, the configurations sent and an update flag.
//   Excessoes.asmx       records each exception report and answers with its number.
// A request for http://checkip.dyndns.org/ sent through it as a proxy (http_proxy) gets the caller's address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServidorWS
{
    static class Program
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace ns = "http://tempuri.org/";

        static XElement geografia;
        static readonly Dictionary<string, XElement> configuracoesSistema = new Dictionary<string, XElement>();
        static readonly Dictionary<string, XElement> configuracoesEmpresa = new Dictionary<string, XElement>();
        static readonly HashSet<string> atualizacoes = new HashSet<string>();
        static readonly List<XElement> excessoes = new List<XElement>();

        static void Main(string[] args)
        {
            string prefixo = args.Length > 0 ? args[0] : "http://+:8080/";
            geografia = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "geografia.xml"));

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefixo);
            listener.Start();
            Console.WriteLine("ServidorWS em " + prefixo);
            while (true)
            {
                Atender(listener.GetContext());
            }
        }

        static void Atender(HttpListenerContext contexto)
        {
            try
            {
                if (contexto.Request.Url.Host == "checkip.dyndns.org")
                {
                    // The real IP-check service reports the public address it sees; this reports
                    // the connection's remote endpoint, which on a local network is the caller's
                    // private address.
                    Responder(contexto, 200, "text/html", "<html><head><title>Current IP Check</title></head><body>Current IP Address: " +
                        contexto.Request.RemoteEndPoint.Address + "</body></html>");
                    return;
                }

                XElement metodo = XDocument.Load(contexto.Request.InputStream).Root.Element(soap + "Body").Elements().First();
                string servico = Path.GetFileNameWithoutExtension(contexto.Request.Url.AbsolutePath);
                object resultado;
                switch (servico)
                {
                    case "ChaveAcesso":
                        resultado = ChaveAcesso(metodo.Name.LocalName);
                        break;
                    case "Geografia":
                        resultado = Geografia(metodo);
                        break;
                    case "ControleSistema":
                        resultado = ControleSistema(metodo);
                        break;
                    case "Excessoes":
                        excessoes.Add(metodo);
                        Console.WriteLine("Excessão " + excessoes.Count + ": " + Parametro(metodo, "erro"));
                        resultado = excessoes.Count.ToString();
                        break;
                    default:
                        throw new InvalidOperationException("Serviço desconhecido: " + servico);
                }

                XElement resposta = new XElement(ns + (metodo.Name.LocalName + "Response"));
                if (resultado != null)
                {
                    resposta.Add(new XElement(ns + (metodo.Name.LocalName + "Result"), resultado));
                }
                Responder(contexto, 200, "text/xml; charset=utf-8", Envelope(resposta).ToString(SaveOptions.DisableFormatting));
            }
            catch (Exception e)
            {
                XElement falha = new XElement(soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
                Responder(contexto, 500, "text/xml; charset=utf-8", Envelope(falha).ToString(SaveOptions.DisableFormatting));
            }
        }

        static XElement Envelope(XElement conteudo)
        {
            return new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", conteudo));
        }

        static void Responder(HttpListenerContext contexto, int status, string tipo, string texto)
        {
            byte[] corpo = Encoding.UTF8.GetBytes(texto);
            contexto.Response.StatusCode = status;
            contexto.Response.ContentType = tipo;
            contexto.Response.ContentLength64 = corpo.Length;
            contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
            contexto.Response.Close();
        }

        static XElement Elemento(XElement metodo, string nome)
        {
            return metodo.Elements().FirstOrDefault(e => e.Name.LocalName == nome);
        }

        static string Parametro(XElement metodo, string nome)
        {
            XElement parametro = Elemento(metodo, nome);
            return parametro == null ? "" : parametro.Value.Trim();
        }

        static IEnumerable<XElement> Campos(XElement item)
        {
            return item.Attributes().Select(a => new XElement(a.Name.LocalName, a.Value));
        }

        static XElement Retorno(int status, string mensagem, params object[] conteudo)
        {
            return new XElement("retorno", new XElement("status", status), new XElement("mensagem", mensagem), conteudo);
        }

        static object ChaveAcesso(string metodo)
        {
            if (metodo == "WSVerificaIPExterno")
            {
                return new XElement("ip");
            }
            return Retorno(1, "Chave de acesso recusada");
        }

        static object Geografia(XElement metodo)
        {
            switch (metodo.Name.LocalName)
            {
                case "WSConsultaCEP":
                    string digitos = new string(Parametro(metodo, "cep").Where(char.IsDigit).ToArray());
                    XElement cep = geografia.Elements("cep").FirstOrDefault(c => ((string)c.Attribute("cep")).Replace("-", "") == digitos);
                    if (cep == null)
                    {
                        return Retorno(1, "CEP não encontrado");
                    }
                    return Retorno(0, "OK", Campos(cep));
                case "WSConsultaPais":
                    return Lista("pais", geografia.Elements("pais"), "Nenhum país encontrado");
                case "WSConsultaEstado":
                    return Lista("estado", Estados(Parametro(metodo, "siglaPais")), "Nenhum estado encontrado");
                case "WSConsultaCidade":
                    string siglaEstado = Parametro(metodo, "siglaEstado");
                    IEnumerable<XElement> cidades = Estados(Parametro(metodo, "siglaPais"))
                        .Where(e => string.Equals((string)e.Attribute("sigla"), siglaEstado, StringComparison.OrdinalIgnoreCase))
                        .Elements("cidade");
                    return Lista("cidade", cidades, "Nenhuma cidade encontrada");
            }
            throw new InvalidOperationException("Método desconhecido: " + metodo.Name.LocalName);
        }

        static IEnumerable<XElement> Estados(string siglaPais)
        {
            return geografia.Elements("pais")
                .Where(p => string.Equals((string)p.Attribute("sigla"), siglaPais, StringComparison.OrdinalIgnoreCase))
                .Elements("estado");
        }

        static XElement Lista(string elemento, IEnumerable<XElement> itens, string naoEncontrado)
        {
            List<XElement> encontrados = itens.Select(i => new XElement(elemento, Campos(i))).ToList();
            if (encontrados.Count == 0)
            {
                return Retorno(1, naoEncontrado);
            }
            return Retorno(0, "OK", encontrados);
        }

        static object ControleSistema(XElement metodo)
        {
            string codigoAcesso = Parametro(metodo, "codigoAcesso");
            XElement configuracao = Elemento(metodo, "configuracao") ?? new XElement("configuracao");
            switch (metodo.Name.LocalName)
            {
                case "ExisteAtualizacao":
                    return atualizacoes.Contains(codigoAcesso) ? "true" : "false";
                case "ExisteConfiguracaoSistemaEmpresa":
                    return configuracoesEmpresa.ContainsKey(codigoAcesso) ? "true" : "false";
                case "EnviarConfiguracaoSistema":
                    configuracoesSistema[codigoAcesso] = configuracao;
                    atualizacoes.Add(codigoAcesso);
                    return null;
                case "EnviarConfiguracaoSistemaEmpresa":
                    configuracoesEmpresa[codigoAcesso] = configuracao;
                    atualizacoes.Add(codigoAcesso);
                    return null;
                case "ReceberConfiguracaoSistemaEmpresa":
                    XElement salva;
                    return configuracoesEmpresa.TryGetValue(codigoAcesso, out salva) ? salva.Nodes() : null;
                case "EnviarEstadoAtualizacaoConcluido":
                    atualizacoes.Remove(codigoAcesso);
                    return null;
            }
            throw new InvalidOperationException("Método desconhecido: " + metodo.Name.LocalName);
        }
    }
}
