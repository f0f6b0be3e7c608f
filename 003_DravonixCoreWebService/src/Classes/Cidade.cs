/*
 * Holds one string, nome, taken from the text of the first descendant element with that name;
 * without one, conversion throws.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class Cidade
    {
        public string nome { get; set; }

        public static Cidade ConverteCidade(XmlElement xml)
        {
            Cidade cidade = new Cidade();
            cidade.nome = xml.GetElementsByTagName("nome")[0].InnerText;
            return cidade;
        }
    }
}
