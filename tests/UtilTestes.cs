/*
 * Unit tests for the shared utility library: symmetric ciphers, salted hashes, image resize, crop
 * and JPEG save, MAC formatting, deep cloning, binary serialization, the garbage-collection
 * throttle, and exception messages. The small types Endereco, Pessoa and Ponto are sample data for
 * the clone and serialization tests. GerenciamentoMemoria keeps its last-run time in a static
 * field, and ConexaoTSTestes changes the process's current directory. For that reason the
 * assembly-level attribute runs every test in the assembly one at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using Dravonix.Core.Util;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Testes
{
    [Serializable]
    public class Endereco
    {
        public string rua { get; set; }
    }

    /// <summary>
    /// A nested object plus a list of objects, so clone tests can check that copies go deeper than
    /// the top level.
    /// </summary>
    [Serializable]
    public class Pessoa
    {
        public string nome { get; set; }
        public int idade { get; set; }
        public Endereco endereco { get; set; }
        public List<Endereco> enderecos { get; set; }
    }

    /// <summary>
    /// Has no parameterless constructor and no [Serializable] attribute, so Clone is tested on a
    /// type without either.
    /// </summary>
    public class Ponto
    {
        public Ponto(int x) { this.x = x; }
        public int x { get; set; }
    }

    public class UtilTestes
    {
        [Theory]
        [InlineData(CryptProvider.Rijndael)]
        [InlineData(CryptProvider.RC2)]
        [InlineData(CryptProvider.DES)]
        [InlineData(CryptProvider.TripleDES)]
        public void CryptCifraDecifraERecusaTextoInvalido(CryptProvider provedor)
        {
            Crypt crypt = new Crypt(provedor) { Key = "chave de teste" };
            string cifrado = crypt.Encrypt("senha secreta");

            Assert.NotEqual("senha secreta", cifrado);
            // A new instance with the same provider and key decrypts the text, so the result does
            // not depend on the state of the encrypting instance.
            Assert.Equal("senha secreta", new Crypt(provedor) { Key = "chave de teste" }.Decrypt(cifrado));
            // Input that is not Base64 gives null instead of throwing.
            Assert.Null(crypt.Decrypt("não é base64"));
            // Round-trip with accented characters, checking that non-ASCII text survives encoding.
            Assert.Equal("ação", crypt.Decrypt(crypt.Encrypt("ação")));
        }

        [Theory]
        [InlineData(Criptografia.TipoCriptografia.DES)]
        [InlineData(Criptografia.TipoCriptografia.RC2)]
        [InlineData(Criptografia.TipoCriptografia.Rijndael)]
        public void CriptografiaCodificaEDecodifica(Criptografia.TipoCriptografia tipo)
        {
            string codificado = new Criptografia(tipo).Codificar("texto original", "chave123");

            Assert.NotEqual("texto original", codificado);
            Assert.Equal("texto original", new Criptografia(tipo).Decodificar(codificado, "chave123"));

            // Longer than 32 characters, to check keys beyond that length.
            string chaveLonga = "chave com mais de trinta e dois caracteres";
            // Runs on a task with a 10-second wait, so a hang fails this test instead of blocking
            // the whole run.
            Task<string> comChaveLonga = Task.Run(() => new Criptografia(tipo).Decodificar(new Criptografia(tipo).Codificar("texto original", chaveLonga), chaveLonga));
            Assert.True(comChaveLonga.Wait(10000));
            Assert.Equal("texto original", comChaveLonga.Result);
        }

        [Theory]
        [InlineData(Hash.TipoHash.MD5)]
        [InlineData(Hash.TipoHash.SHA1)]
        [InlineData(Hash.TipoHash.SHA256)]
        [InlineData(Hash.TipoHash.SHA384)]
        [InlineData(Hash.TipoHash.SHA512)]
        public void HashVerificaOTextoCertoENaoOutro(Hash.TipoHash tipo)
        {
            // No salt is passed, yet VerificarHash receives only the hash string, so that string
            // must carry whatever verification needs.
            string hash = Hash.CalcularHash("minha senha", tipo, null);

            Assert.True(Hash.VerificarHash("minha senha", tipo, hash));
            Assert.False(Hash.VerificarHash("outra senha", tipo, hash));
        }

        [Fact]
        public void HashComSaltDadoEhReproduzivel()
        {
            byte[] salt = { 1, 2, 3, 4 };

            // The same salt gives the same hash, and a different salt gives a different one.
            Assert.Equal(Hash.CalcularHash("texto", Hash.TipoHash.SHA256, salt), Hash.CalcularHash("texto", Hash.TipoHash.SHA256, salt));
            Assert.NotEqual(Hash.CalcularHash("texto", Hash.TipoHash.SHA256, salt), Hash.CalcularHash("texto", Hash.TipoHash.SHA256, new byte[] { 4, 3, 2, 1 }));
        }

        [Fact]
        public void ImagemRedimensionaNaProporcaoRecortaESalvaJpeg()
        {
            Bitmap original = new Bitmap(200, 100);

            // A 200x100 image fitted into 100x100 keeps its 2:1 ratio, giving 100x50.
            Image reduzida = ImagemUtil.Redimensionar(original, new Size(100, 100));
            Assert.Equal(new Size(100, 50), reduzida.Size);
            // When the target equals the current size, the same object comes back and no copy is
            // made.
            Assert.Same(original, ImagemUtil.Redimensionar(original, new Size(200, 100)));

            Image recorte = ImagemUtil.Recortar(original, new Rectangle(10, 20, 30, 40));
            Assert.Equal(new Size(30, 40), recorte.Size);

            string arquivo = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
            // Quality is passed as a long (50L).
            new ImagemUtil().SalvarJpeg(arquivo, original, 50L);
            // Disposing the image releases the file handle so the delete below can succeed.
            using (Image salva = Image.FromFile(arquivo))
            {
                // The saved bytes are checked through the format Guid read back from disk.
                Assert.Equal(ImageFormat.Jpeg.Guid, salva.RawFormat.Guid);
            }
            File.Delete(arquivo);
        }

        [Fact]
        public void MacMascaradoSoComDozeDigitos()
        {
            Assert.Equal("00:1A:2B:3C:4D:5E", MacUtil.MascararMAC("001A2B3C4D5E"));
            // Only exactly 12 hex digits get colons; shorter input is returned unchanged, and null
            // stays null.
            Assert.Equal("001A2B", MacUtil.MascararMAC("001A2B"));
            Assert.Null(MacUtil.MascararMAC(null));
            // Reads the real machine's MAC, so this expects upper-case hex pairs joined by colons.
            Assert.Matches("^([0-9A-F]{2}:){5}[0-9A-F]{2}$", MacUtil.BuscarMacMaquina());
            Assert.Equal(Environment.MachineName, MacUtil.BuscarDescricaoComputador());
        }

        [Fact]
        public void CloneCopiaValoresEClonaObjetosAninhados()
        {
            Pessoa pessoa = new Pessoa { nome = "Ana", idade = 30, endereco = new Endereco { rua = "Rua A" }, enderecos = new List<Endereco> { new Endereco { rua = "Rua C" } } };

            Pessoa copia = (Pessoa)Cloneable.Clone(pessoa);
            // The original is changed after copying; the copy keeping "Rua A" proves the nested
            // object was copied and not shared.
            pessoa.endereco.rua = "Rua B";

            Assert.Equal("Ana", copia.nome);
            Assert.Equal(30, copia.idade);
            Assert.NotSame(pessoa.endereco, copia.endereco);
            Assert.Equal("Rua A", copia.endereco.rua);
            Assert.NotSame(pessoa.enderecos[0], copia.enderecos[0]);
            Assert.Equal("Rua C", copia.enderecos[0].rua);
        }

        [Fact]
        public void CloneDeTipoSoComConstrutorComParametroDeVetorEDeDicionario()
        {
            Assert.Equal(5, ((Ponto)Cloneable.Clone(new Ponto(5))).x);
            Assert.Equal(new[] { 1, 2 }, (int[])Cloneable.Clone(new[] { 1, 2 }));
            // Dictionary values are cloned too, and looked up by their original key.
            Dictionary<string, Endereco> copia = (Dictionary<string, Endereco>)Cloneable.Clone(new Dictionary<string, Endereco> { { "casa", new Endereco { rua = "Rua D" } } });
            Assert.Equal("Rua D", copia["casa"].rua);
        }

        [Fact]
        public void SerializarObjetoIdaEVolta()
        {
            // Pessoa round-trips through bytes with its values intact.
            byte[] bytes = SerializarObjeto<Pessoa>.ObjetoByteArray(new Pessoa { nome = "Bia", idade = 7 });

            Pessoa volta = SerializarObjeto<Pessoa>.ByteArrayObjeto(bytes);

            Assert.Equal("Bia", volta.nome);
            Assert.Equal(7, volta.idade);
        }

        [Fact]
        public void LiberarMemoriaNoMaximoUmaVezPorIntervalo()
        {
            GerenciamentoMemoria.CheckMemory();
            // The timestamp is a public static field, so the test sets it directly to place the
            // last collection 30 minutes ago, which is still inside the interval.
            GerenciamentoMemoria.lastTimeExecutionGC = DateTime.Now.AddMinutes(-30);
            Assert.False(GerenciamentoMemoria.CheckMemory());

            // Two hours back is outside the interval, so LiberarMemoria actually runs and resets
            // the timestamp to now.
            GerenciamentoMemoria.lastTimeExecutionGC = DateTime.Now.AddHours(-2);
            new GerenciamentoMemoria().LiberarMemoria();
            Assert.True(DateTime.Now - GerenciamentoMemoria.lastTimeExecutionGC < TimeSpan.FromMinutes(1));
            // Right after a run, CheckMemory reports that nothing is due.
            Assert.False(GerenciamentoMemoria.CheckMemory());
        }

        [Fact]
        public void ExcecoesComMensagemPadraoEDetalhe()
        {
            Assert.Equal("Classe inválida.", new ClasseInvalidaExcpetion().Message);
            Assert.Equal("Classe inválida: nome", new ClasseInvalidaExcpetion("nome").Message);
            Assert.Equal("Falha ao remover registro", new RemoverObjetoException(new Exception("y")).Message);
            // This exception's Message is just its first argument.
            Assert.Equal("campo", new ValidarClasseException("campo", "meta", 1).Message);
        }
    }
}
