using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Dravonix.Core.Util
{
    /// <summary>
    /// Providers supported by the Crypt class.
    /// </summary>
    public enum CryptProvider
    {
        Rijndael,
        RC2,
        DES,
        TripleDES
    }

    /// <summary>
    /// A helper class that simplifies encrypting and decrypting using several symmetric encryption algorithms.
    /// </summary>
    public class Crypt
    {
        // default to Rijndael
        private CryptProvider _cryptProvider;
        /// <summary>
        /// Key and IV are reassigned on this instance on every Encrypt and Decrypt call.
        /// </summary>
        private SymmetricAlgorithm _algorithm;
        private string _key = string.Empty;

        /// <summary>
        /// The IV length must equal the block size: 16 bytes for Rijndael's default block and 8
        /// bytes for the other providers.
        /// </summary>
        private void SetIV()
        {
            switch(_cryptProvider)
            {
                case CryptProvider.Rijndael:
                    _algorithm.IV = new byte[] { 0x0f, 0x6f, 0x13, 0x2e, 0x35, 0xc2, 0xcd, 0xf9, 0x05, 0x46, 0x9c, 0xea, 0xa8, 0x4b, 0x73, 0xcc };
                    break;
                default:
                    _algorithm.IV = new byte[] { 0x0f, 0x6f, 0x13, 0x2e, 0x35, 0xc2, 0xcd, 0xf9 };
                    break;
            }
        }

        /// <summary>
        /// Specifies the secret key used by the crypto algorithms.
        /// </summary>
        public string Key
        {
            // After GetKey, Encrypt or Decrypt this returns the fitted key text, because GetKey
            // overwrites _key.
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// Initializes a new instance of the Crypt class
        /// using the RijndaelManaged provider.
        /// </summary>
        public Crypt()
        {
            // The same as passing CryptProvider.Rijndael to the other constructor.
            _algorithm = new RijndaelManaged();
            _algorithm.Mode = CipherMode.CBC;
            _cryptProvider = CryptProvider.Rijndael;
        }

        /// <summary>
        /// Initializes a new instance of the Crypt class 
        /// using the specified provider type.
        /// </summary>
        /// <param name="cryptProvider">
        /// The symmetric encryption algorithm (provider) to use.
        /// </param>
        public Crypt( CryptProvider cryptProvider )
        {
            // Instantiate the appropriate provider and assign it ot our
            // local variable.

            switch( cryptProvider )
            {
                // A value outside these cases leaves _algorithm null, so setting Mode below
                // throws.
                case CryptProvider.Rijndael:
                    _algorithm = new RijndaelManaged();
                    _cryptProvider = CryptProvider.Rijndael;
                    break;
                case CryptProvider.RC2:
                    _algorithm = new RC2CryptoServiceProvider();
                    _cryptProvider = CryptProvider.RC2;
                    break;
                case CryptProvider.DES:
                    _algorithm = new DESCryptoServiceProvider();
                    _cryptProvider = CryptProvider.DES;
                    break;
                case CryptProvider.TripleDES:
                    _algorithm = new TripleDESCryptoServiceProvider();
                    _cryptProvider = CryptProvider.TripleDES;
                    break;
            }

            // Set the mode.
            _algorithm.Mode = CipherMode.CBC;
        }

        /// <summary>
        /// Retrieves the secret key, pre-processed for
        /// security, from the key string provided during
        /// construction.
        /// </summary>
        public virtual byte[] GetKey()
        {
            //Allow null string
            string salt = String.Empty;

            // Validate the key value.
            if( _algorithm.LegalKeySizes.Length > 0 )
            {
                // Key currently provided
                int currentKeySize = _key.Length * 8;

                // Minimum size
                int minSize = _algorithm.LegalKeySizes[0].MinSize;

                // Maximum size
                int maxSize = _algorithm.LegalKeySizes[0].MaxSize;

                // Skip size
                int skipSize = _algorithm.LegalKeySizes[0].SkipSize;

                // Too big?
                if( currentKeySize > maxSize )
                {
                    // Reduce to maximum available.
                    _key = _key.Substring( 0, maxSize / 8 );
                }
                else if( currentKeySize < maxSize )
                {
                    // Check to see if the key is at the minimum
                    // size or if it is larger. If larger, we need
                    // to pad the key.

                    // Determine size to pad to.
                    int validSize = ( currentKeySize <= minSize ) ? minSize : ( currentKeySize - currentKeySize % skipSize + skipSize );

                    // Example for Rijndael (128 to 256 bits, step 64): a 20-character key is 160
                    // bits and is padded with '*' to 192 bits, which is 24 characters. A key of up
                    // to 16 characters is padded to 16. A key already on a step, such as 24
                    // characters, still moves up to the next step, 32.
                    if( currentKeySize < validSize )
                    {
                        // Pad difference with the * character.
                        _key = _key.PadRight( validSize / 8, '*' );
                    }
                }
            }

            // Convert the secret key to a byte array and
            // return it to the caller.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes( _key, Encoding.ASCII.GetBytes( salt ) );

            // Derives the key with an empty salt. The byte count equals the fitted character
            // count, which is a legal key size.
            return pdb.GetBytes( _key.Length );
        }

        /// <summary>
        /// Encrypts the plaintext using the specified secret key.
        /// </summary>
        /// <param name="plainText">
        /// Text to encrypt.
        /// </param>
        /// <returns>
        /// Encrypted form of the specified plaintext.
        /// </returns>
        public virtual string Encrypt( string plainText )
        {
            // Convert the plaintext string to a byte array.
            byte [] plainBytes = Encoding.UTF8.GetBytes( plainText );

            // Get the secret key.
            byte [] key = GetKey();

            // Specify the secret key to use for encyrption.
            _algorithm.Key = key;

            //Set IV
            SetIV();

            // Instantiate the encryption object.
            ICryptoTransform encryptor = _algorithm.CreateEncryptor();

            // Instantiate the encrypted stream.
            MemoryStream encryptedStream = new MemoryStream();

            CryptoStream cryptoStream = new CryptoStream( encryptedStream, encryptor, CryptoStreamMode.Write );
            cryptoStream.Write( plainBytes, 0, plainBytes.Length );
            // FlushFinalBlock writes the padded last block. Without it the ciphertext would lack
            // its final block.
            cryptoStream.FlushFinalBlock();

            byte [] cryptoBytes = encryptedStream.ToArray();

            // Output is Base64 of the raw ciphertext, the exact form Decrypt expects.
            return Convert.ToBase64String( cryptoBytes, 0, cryptoBytes.GetLength( 0 ) );
        }

        /// <summary>
        /// Decrypts the ciphertext using the specified secret key.
        /// </summary>
        /// <param name="cryptoText">
        /// The text to decrypt.
        /// </param>
        /// <returns>
        /// Returns the decrypted (plaintext) string.
        /// </returns>
        public virtual string Decrypt( string cryptoText )
        {
            // Invalid Base64, a wrong key or bad padding all return null instead of throwing, so
            // callers must check for null.
            try
            {
                byte [] encryptedBytes = Convert.FromBase64String( cryptoText );

                // Get the secret key.
                byte [] key = GetKey();

                //Set the secret key for the specified algorithm.
                _algorithm.Key = key;

                //Set IV
                SetIV();

                // Instantiate the decryptor
                ICryptoTransform decryptor = _algorithm.CreateDecryptor();

                // Instantiate a memory stream for the encrypted data.
                MemoryStream encryptedStream = new MemoryStream( encryptedBytes, 0, encryptedBytes.Length );

                //Instantiate a new crypto stream.
                CryptoStream cryptoStream = new CryptoStream( encryptedStream, decryptor, CryptoStreamMode.Read );

                //Instantiate a new stream reader to retrieve the strean contents.
                StreamReader sr = new StreamReader( cryptoStream );

                // StreamReader reads UTF-8 by default, the encoding Encrypt uses.
                return sr.ReadToEnd();
            }
            catch
            {
                return null;
            }
        }
    }
}
