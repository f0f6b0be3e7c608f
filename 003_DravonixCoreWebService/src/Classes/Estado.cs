/*
 * Holds the text of the first sigla and nome elements found at any depth under the given element;
 * if either is missing, ConverteEstado throws.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class Estado
    {
        public string sigla { get; set; }
        public string nome { get; set; }

        public static Estado ConverteEstado(XmlElement xml)
        {
            Estado estado = new Estado();
            estado.sigla = xml.GetElementsByTagName("sigla")[0].InnerText;
            estado.nome = xml.GetElementsByTagName("nome")[0].InnerText;
            return estado;
        }
    }
}
