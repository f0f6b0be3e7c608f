/*
 * Shaped like Estado: sigla and nome come from the first descendants of those names under the
 * element passed to ConvertePais.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class Pais
    {
        public string sigla { get; set; }
        public string nome { get; set; }

        public static Pais ConvertePais(XmlElement xml)
        {
            Pais pais = new Pais();
            pais.sigla = xml.GetElementsByTagName("sigla")[0].InnerText;
            pais.nome = xml.GetElementsByTagName("nome")[0].InnerText;
            return pais;
        }
    }
}
