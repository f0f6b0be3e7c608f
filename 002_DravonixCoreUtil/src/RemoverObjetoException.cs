/*
 * Exception whose message always starts with a fixed removal-failure prefix: the bare constructor
 * adds a period, and the inner-exception-only overload uses the prefix alone, while the others add
 * a colon and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class RemoverObjetoException : Exception
    {
        private static string msgPadrao = "Falha ao remover registro";

        public RemoverObjetoException()
            : base(msgPadrao + ".")
        {
        }

        public RemoverObjetoException(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public RemoverObjetoException(Exception innerException)
            : base(msgPadrao, innerException)
        {
        }

        public RemoverObjetoException(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
