/*
 * Holds five strings and fills them from the first descendant elements named cep, logradouro,
 * bairro, cidade and estado.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class CepWS
    {
        public string cep { get; set; }
        public string logradouro { get; set; }
        public string bairro { get; set; }
        public string cidade { get; set; }
        public string estado { get; set; }

        public static CepWS ConverteCEP(XmlElement xml)
        {
            CepWS cepWS = new CepWS();
            // GetElementsByTagName searches every depth and matches names exactly. If a tag is
            // missing, [0] is null and reading InnerText throws NullReferenceException, so no
            // partly filled object is returned.
            cepWS.cep = xml.GetElementsByTagName("cep")[0].InnerText;
            cepWS.logradouro = xml.GetElementsByTagName("logradouro")[0].InnerText;
            cepWS.bairro = xml.GetElementsByTagName("bairro")[0].InnerText;
            cepWS.cidade = xml.GetElementsByTagName("cidade")[0].InnerText;
            cepWS.estado = xml.GetElementsByTagName("estado")[0].InnerText;
            return cepWS;
        }
    }
}
