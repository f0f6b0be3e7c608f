/*
 * Another Header-only reply type: the static converter returns a new instance whose status and
 * mensagem LerHeader has read from the element.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class ConsultaValidadeChaveAcesso : Header
    {
        public static ConsultaValidadeChaveAcesso ConverteConsultaValidadeChaveAcesso(XmlElement xml)
        {
            ConsultaValidadeChaveAcesso consulta = new ConsultaValidadeChaveAcesso();
            consulta.LerHeader(xml);
            return consulta;
        }
    }
}
