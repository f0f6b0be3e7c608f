using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Dravonix.Core.Util;
using Dravonix.Core.WebService;
using Dravonix.Core.WebService.Classes;
using ConfiguracaoSistema = Dravonix.Core.WebService.WebReferences.ControleSistema.ConfiguracaoSistema;
using ConfiguracaoSistemaEmpresa = Dravonix.Core.WebService.WebReferences.ControleSistema.ConfiguracaoSistemaEmpresa;
using Xunit;

namespace Testes
{
    /// <summary>
    /// Inicia o servidor substituto (stubs/ServidorWS) em http://localhost:8080/ para os testes.
    /// </summary>
    public class ServidorWS : IDisposable
    {
        /// <summary>
        /// Kept so that Dispose can stop the process it started.
        /// </summary>
        private readonly Process processo;

        public ServidorWS()
        {
            string programa = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServidorWS.exe");
            // Runs the executable under mono from the test output folder; the path is quoted in
            // case it contains spaces.
            processo = Process.Start(new ProcessStartInfo("mono", "\"" + programa + "\"") { UseShellExecute = false });
            // Polls up to 100 times, 100 ms apart (about 10 s), until a TCP connection to port
            // 8080 succeeds. If it never does, the constructor still returns and the tests fail on
            // their own calls.
            for (int tentativa = 0; tentativa < 100; tentativa++)
            {
                try
                {
                    new TcpClient("localhost", 8080).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Kill throws on a process that has already exited, hence the check.
            if (!processo.HasExited)
            {
                processo.Kill();
            }
        }
    }

    public class WebServiceTestes : IClassFixture<ServidorWS>
    {
        private const string MAC = "00:11:22:33:44:55";
        private const string Computador = "estacao";

        [Fact]
        public void ChaveAcessoSempreRecusada()
        {
            // The server refuses every key, shown by a nonzero status and this fixed message.
            ConsultaChaveAcesso consulta = ChaveAcesso.ConsultaChaveAcesso("codigo", "12.345.678/0001-90 ", MAC, Computador);
            Assert.NotEqual(0, consulta.status);
            Assert.Equal("Chave de acesso recusada", consulta.mensagem);

            // The other overloads and product checks are refused as well.
            Assert.NotEqual(0, ChaveAcesso.ConsultaChaveAcesso("12345678000190").status);
            Assert.NotEqual(0, ChaveAcesso.ConsultaValidadeProduto("codigo", 7).status);
            Assert.False(ChaveAcesso.AutenticacaoUsuario("codigo", 7, MAC, Computador, "admin", "admin"));
        }

        [Fact]
        public void ConsultasDaChaveSoComConexao()
        {
            // The expected value comes from the machine's own interfaces (any non-loopback
            // interface up), so the test holds both online and offline.
            bool conectado = NetworkInterface.GetAllNetworkInterfaces()
                .Any(i => i.OperationalStatus == OperationalStatus.Up && i.NetworkInterfaceType != NetworkInterfaceType.Loopback);

            Assert.Equal(conectado, ChaveAcesso.IsConnected());
            Assert.Equal(conectado, ChaveAcesso.ConsultaIPExterno("12345678000190", "127.0.0.1"));
            Assert.Equal(conectado, ChaveAcesso.ConsultaVersao("12345678000190", "1.0"));
            Assert.Equal(conectado, ChaveAcesso.ConsultaBackup("12345678000190", DateTime.Today));
            // Returns an empty string in either case.
            Assert.Equal("", ChaveAcesso.VerificaIPExterno("12345678000190"));
        }

        [Fact]
        public void IPExternoLidoPeloProxy()
        {
            IWebProxy proxyOriginal = WebRequest.DefaultWebProxy;
            WebRequest.DefaultWebProxy = new WebProxy("http://localhost:8080/");
            try
            {
                Assert.Equal("127.0.0.1", ChaveAcesso.GetIPExterno());
                Assert.Equal("127.0.0.1", MacUtil.GetIP());
            }
            finally
            {
                WebRequest.DefaultWebProxy = proxyOriginal;
            }
        }

        [Fact]
        public void ConsultaCEPEncontradoENaoEncontrado()
        {
            string mensagem;
            // The CEP is sent without a hyphen and comes back formatted as 01310-100.
            CepWS cep = Geografia.ConsultaCEP("01310100", "codigo", MAC, Computador, out mensagem);

            Assert.Equal("01310-100", cep.cep);
            Assert.Equal("Avenida Paulista", cep.logradouro);
            Assert.Equal("Bela Vista", cep.bairro);
            Assert.Equal("São Paulo", cep.cidade);
            Assert.Equal("SP", cep.estado);

            // An unknown CEP returns null and reports the reason through the out message.
            Assert.Null(Geografia.ConsultaCEP("99999-999", "codigo", out mensagem));
            Assert.Equal("CEP não encontrado", mensagem);
        }

        [Fact]
        public void ConsultaPaisesEstadosECidades()
        {
            string mensagem;
            Assert.Contains("Brasil", Geografia.ConsultaPais("codigo", MAC, Computador, out mensagem).Select(p => p.nome));

            Estado[] estados = Geografia.ConsultaEstado("BR", "codigo", out mensagem);
            // All 27 Brazilian states are expected.
            Assert.Equal(27, estados.Length);
            Assert.Equal("Paraná", estados.Single(e => e.sigla == "PR").nome);

            Assert.Equal(new[] { "Curitiba", "Londrina", "Maringá", "Ponta Grossa" }, Geografia.ConsultaCidade("BR", "PR", "codigo", out mensagem).Select(c => c.nome));
            // An unknown state gives null plus a message, not an empty array.
            Assert.Null(Geografia.ConsultaCidade("BR", "XX", "codigo", MAC, Computador, out mensagem));
            Assert.Equal("Nenhuma cidade encontrada", mensagem);
        }

        [Fact]
        public void ConfiguracaoEAtualizacaoPorCodigoAcesso()
        {
            // A fresh code that no earlier test has stored anything under, so every check starts
            // from "nothing exists".
            string codigo = Guid.NewGuid().ToString();
            Assert.False(ControleSistema.ExisteConfiguracaoSistemaEmpresa(codigo));
            Assert.Null(ControleSistema.ReceberConfiguracaoSistemaEmpresa(codigo));
            Assert.False(ControleSistema.ExisteAtualizacao(codigo));

            // Storing a company configuration makes it readable and also flags an update as
            // pending.
            ControleSistema.EnviarConfiguracaoSistemaEmpresa(codigo, new ConfiguracaoSistemaEmpresa());
            Assert.True(ControleSistema.ExisteConfiguracaoSistemaEmpresa(codigo));
            Assert.NotNull(ControleSistema.ReceberConfiguracaoSistemaEmpresa(codigo));
            Assert.True(ControleSistema.ExisteAtualizacao(codigo));

            // Marking the update as concluded clears the pending flag, and sending system settings
            // sets it again.
            ControleSistema.EnviarEstadoAtualizacaoConcluido(codigo);
            Assert.False(ControleSistema.ExisteAtualizacao(codigo));

            ControleSistema.EnviarConfiguracoesSistema(codigo, new ConfiguracaoSistema());
            Assert.True(ControleSistema.ExisteAtualizacao(codigo));
        }

        [Fact]
        public void ExcessaoEnviadaRecebeNumero()
        {
            Excessao excessao = new Excessao { erro = "NullReferenceException", detalhes = "teste", source = "Testes" };

            // The server numbers exceptions in sequence and returns the number as a string; the
            // second overload must get the next number.
            int primeiro = int.Parse(WSExcessoes.EnvioExcessao(7, "codigo", MAC, Computador, excessao));
            int segundo = int.Parse(WSExcessoes.EnvioExcessao(7, "codigo", excessao));

            Assert.Equal(primeiro + 1, segundo);
        }
    }
}
