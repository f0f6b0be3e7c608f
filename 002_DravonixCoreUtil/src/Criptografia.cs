/*
 * Encrypts and decrypts strings with a symmetric algorithm picked at construction. For both
 * directions, the key comes from the caller's string, padded or cut to a legal key length. The
 * same key bytes, resized to the block size, serve as the IV. Plain text is handled as UTF-16
 * bytes and ciphertext as Base64, so Decodificar only reverses output made with the same algorithm
 * and key string.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace Dravonix.Core.Util
{
    public class Criptografia
    {
        public enum TipoCriptografia
        {
            DES,
            RC2,
            Rijndael
        }

        /// <summary>
        /// Left null when the constructor receives a value outside the three enum cases; later
        /// calls then throw NullReferenceException.
        /// </summary>
        private SymmetricAlgorithm criptografia;

        public Criptografia(TipoCriptografia tipoCriptografia)
        {
            switch (tipoCriptografia)
            {
                case TipoCriptografia.DES:
                    this.criptografia = new DESCryptoServiceProvider();
                    break;
                case TipoCriptografia.RC2:
                    this.criptografia = new RC2CryptoServiceProvider();
                    break;
                case TipoCriptografia.Rijndael:
                    this.criptografia = new RijndaelManaged();
                    break;
            }
        }

        /// <summary>
        /// Grows the size from MinSize by SkipSize until it holds the key's characters at 8 bits
        /// each, capped at MaxSize, then pads with spaces or truncates. Example for Rijndael (128
        /// to 256, step 64): a 20-character key is 160 bits, the size steps 128 to 192, and the key
        /// is padded to 24 characters.
        /// </summary>
        private Byte[] ValidarKey(string Key)
        {
            string KeyReservada;
            if (criptografia.LegalKeySizes.Length > 0)
            {
                int ValorKey = criptografia.LegalKeySizes[0].MinSize;

                while (Key.Length * 8 > ValorKey && ValorKey < criptografia.LegalKeySizes[0].MaxSize)
                {
                    ValorKey += criptografia.LegalKeySizes[0].SkipSize;
                }

                KeyReservada = Key.PadRight(ValorKey / 8, ' ').Substring(0, ValorKey / 8);
            }
            else
            {
                KeyReservada = Key;
            }

            // Characters outside ASCII are encoded as '?', so keys that differ only in such
            // characters give the same bytes.
            return ASCIIEncoding.ASCII.GetBytes(KeyReservada);
        }

        private Byte[] ValidarIV(string Key)
        {
            // Array.Resize truncates or zero-pads the key bytes to one block: 8 bytes for DES and
            // RC2, 16 for Rijndael's default 128-bit block.
            Byte[] iv = ValidarKey(Key);
            Array.Resize(ref iv, criptografia.BlockSize / 8);
            return iv;
        }

        public string Codificar(string strValorOriginal, string strKey)
        {
            // The local variable shadows the field name; this.criptografia is the algorithm, and
            // the local is the transform.
            ICryptoTransform criptografia = this.criptografia.CreateEncryptor(ValidarKey(strKey), ValidarIV(strKey));

            UnicodeEncoding ue = new UnicodeEncoding();
            byte[] valorOriginal = ue.GetBytes(strValorOriginal);
            byte[] valorCriptografado = PerformCryptoOperation(criptografia, valorOriginal);

            string valorCodificado = Convert.ToBase64String(valorCriptografado);
            return valorCodificado;
        }
        /// <summary>
        /// Closing the CryptoStream writes the final padded block into the MemoryStream, so it must
        /// happen before ToArray.
        /// </summary>
        private Byte[] PerformCryptoOperation(ICryptoTransform op, Byte[] input)
        {
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, op, CryptoStreamMode.Write);
            cs.Write(input, 0, input.Length);
            cs.Close();

            return ms.ToArray();
        }

        public string Decodificar(string strValorCodificado, string strKey)
        {
            ICryptoTransform criptografia = this.criptografia.CreateDecryptor(ValidarKey(strKey), ValidarIV(strKey));

            // Text that is not valid Base64 throws FormatException here before any decryption.
            Byte[] valorCodificado = Convert.FromBase64String(strValorCodificado);
            Byte[] valorOriginalDesCriptografado = PerformCryptoOperation(criptografia, valorCodificado);

            // Read back as UTF-16 to mirror the encoding used in Codificar.
            UnicodeEncoding ue = new UnicodeEncoding();
            string valorOriginal = ue.GetString(valorOriginalDesCriptografado);
            return valorOriginal;
        }
    }
}
