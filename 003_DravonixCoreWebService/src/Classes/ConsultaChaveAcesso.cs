/*
 * Adds nothing to Header: its converter creates an instance and lets the inherited LerHeader fill
 * status and mensagem.
 */
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class ConsultaChaveAcesso : Header
    {
        public static ConsultaChaveAcesso ConverteConsultaChaveAcesso(XmlElement xml)
        {
            ConsultaChaveAcesso consulta = new ConsultaChaveAcesso();
            consulta.LerHeader(xml);
            return consulta;
        }
    }
}
