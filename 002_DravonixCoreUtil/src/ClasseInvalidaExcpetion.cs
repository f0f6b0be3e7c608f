/*
 * Exception whose message always starts with a fixed prefix: the bare constructor adds a period,
 * the others add a colon, a space and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class ClasseInvalidaExcpetion : Exception
    {
        private static string msgPadrao = "Classe inválida";

        public ClasseInvalidaExcpetion()
            : base(msgPadrao + ".")
        {
        }

        public ClasseInvalidaExcpetion(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public ClasseInvalidaExcpetion(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
