/*
 * Holds one remembered connection entry: server, login name, an optionally stored password, and
 * the printer and disk flags. Each entry is tied to the Windows account that saved it and is
 * serialized as an element of ListaInfoLogin. Equality compares only nome and usuarioWindows, so
 * entries for different servers can still be equal.
 */
using System;
using Dravonix.Core.Util;


namespace ConexaoTS
{
    [Serializable]
    public class InfoLogin
    {
        /// <summary>
        /// LoginConexao passes this text to Crypt both to encrypt senha when saving and to decrypt
        /// it when loading, so both sides must use the same value.
        /// </summary>
        public const string keyInfoLogin = "CHAVE_PLACEHOLDER";

        String Senha = string.Empty;
        string _usuarioWindows = string.Empty;

        public string nome { get; set; }
        /// <summary>
        /// The getter turns a null backing value into an empty string, so callers can call Equals
        /// on it directly.
        /// </summary>
        public string usuarioWindows { get { return _usuarioWindows != null ? _usuarioWindows : string.Empty; } set { _usuarioWindows = value; } }
        public string senha { get; set; }
        public string servidor { get; set; }
        public bool gravaSenha { get; set; }
        public bool automatico { get; set; }
        public bool impressoras { get; set; }
        public bool discos { get; set; }


        /// <summary>
        /// Retorno o nome somente, caso use lista.
        /// </summary>
        public override string ToString()
        {
            return nome;
        }

        public override bool Equals(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return false;
                }
                if (!(obj is InfoLogin))
                {
                    return false;
                }
                // A null nome on the other object throws here, and the catch turns that into
                // false.
                if (((InfoLogin)obj).nome.Equals(nome) && ((InfoLogin)obj).usuarioWindows.Equals(usuarioWindows))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
    }
}
