/*
 * Console demo in three steps. It encrypts a text with Crypt using TripleDES and a fixed key, then
 * decrypts it back. It hashes the text with SHA256 and checks that hash against the same and an
 * altered text. Finally it prints the nome of each Cidade that Geografia.ConsultaCidade returns
 * for BR.
 */
using System;
using Dravonix.Core.Util;
using Dravonix.Core.WebService;
using Dravonix.Core.WebService.Classes;

namespace Exemplo
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Both arguments are optional: the first is the text, and the second is the estado
            // abbreviation, defaulting to SP.
            string texto = args.Length > 0 ? args[0] : "texto de exemplo";

            Crypt crypt = new Crypt(CryptProvider.TripleDES) { Key = "minha chave" };
            string cifrado = crypt.Encrypt(texto);
            Console.WriteLine("Crypt (TripleDES): " + cifrado);
            Console.WriteLine("Decifrado: " + crypt.Decrypt(cifrado));

            string hash = Hash.CalcularHash(texto, Hash.TipoHash.SHA256, null);
            Console.WriteLine("Hash (SHA256 com salt): " + hash);
            Console.WriteLine("Confere com o texto: " + Hash.VerificarHash(texto, Hash.TipoHash.SHA256, hash));
            Console.WriteLine("Confere com outro texto: " + Hash.VerificarHash(texto + "!", Hash.TipoHash.SHA256, hash));

            string mensagem;
            string estado = args.Length > 1 ? args[1] : "SP";
            Cidade[] cidades = Geografia.ConsultaCidade("BR", estado, "codigo de acesso", out mensagem);
            // When the array is null, the out mensagem is printed instead of the joined names.
            Console.WriteLine("Cidades de " + estado + " (Geografia): " + (cidades == null ? mensagem : string.Join(", ", Array.ConvertAll(cidades, c => c.nome))));
        }
    }
}
