/*
 * Exception whose message always starts with a fixed null-element prefix: the bare constructor
 * adds a period, the others add a colon, a space and the caller's text.
 */
using System;

namespace Dravonix.Core.Util
{
    public class ElementoNuloException : Exception
    {
        private static string msgPadrao = "Elemento nulo";

        public ElementoNuloException()
            : base(msgPadrao + ".")
        {
        }

        public ElementoNuloException(string message, Exception innerException)
            : base(msgPadrao + ": " + message, innerException)
        {
        }

        public ElementoNuloException(string message)
            : base(msgPadrao + ": " + message)
        {
        }
    }
}
