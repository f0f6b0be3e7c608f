/*
 * Exception whose message always starts with a fixed save-failure prefix: the bare constructor
 * adds a period, the others add a colon, a space and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class SalvarObjetoException : Exception
    {
        private static string msgPadrao = "Falha ao salvar objeto";

        public SalvarObjetoException()
            : base(msgPadrao + ".")
        {
        }

        public SalvarObjetoException(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public SalvarObjetoException(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
