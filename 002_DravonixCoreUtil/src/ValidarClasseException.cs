/*
 * Exception that keeps the failing field's name and the rejected value in private fields, next to
 * the caller's message, which is used unchanged without any prefix.
 */
using System;

namespace Dravonix.Core.Util
{
    public class ValidarClasseException : Exception
    {
        private string metaCampo;
        private Object valor;

        public ValidarClasseException(string message, string metaCampo, Object valor, Exception innerException) : base(message, innerException)
        {
            this.metaCampo = metaCampo;
            this.valor = valor;
        }

        public ValidarClasseException(string message, string metaCampo, Object valor) : base(message)
        {
            this.metaCampo = metaCampo;
            this.valor = valor;
        }
    }
}
