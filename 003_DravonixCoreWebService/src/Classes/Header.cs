/*
 * Reads an integer status and a message from the first matching descendants. ConverteHeader and
 * the derived types' converters call LerHeader on a fresh instance.
 */
using System;
using System.Xml;

namespace Dravonix.Core.WebService.Classes
{
    public class Header
    {
        public int status { get; set; }
        public string mensagem { get; set; }

        public static Header ConverteHeader(XmlElement xml)
        {
            Header header = new Header();
            header.LerHeader(xml);
            return header;
        }

        protected void LerHeader(XmlElement xml)
        {
            // Non-numeric status text such as "OK" makes Convert.ToInt32 throw FormatException.
            status = Convert.ToInt32(xml.GetElementsByTagName("status")[0].InnerText);
            mensagem = xml.GetElementsByTagName("mensagem")[0].InnerText;
        }
    }
}
