/*
 * Exception whose message always starts with a fixed database-connection prefix: the bare
 * constructor adds a period, the others add a colon, a space and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class ConexaoBancoException : Exception
    {
        private static string msgPadrao = "Falha na conexão com o banco de dados";

        public ConexaoBancoException()
            : base(msgPadrao + ".")
        {
        }

        public ConexaoBancoException(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public ConexaoBancoException(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
