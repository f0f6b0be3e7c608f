/*
 * Exception whose message always starts with a fixed query-failure prefix: the bare constructor
 * adds a period, the others add a colon, a space and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class ConsultaClasseException : Exception
    {
        private static string msgPadrao = "Falha ao consulta classe";

        public ConsultaClasseException()
            : base(msgPadrao + ".")
        {
        }

        public ConsultaClasseException(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public ConsultaClasseException(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
