/*
 * Drives the remote-desktop login window through the JanelaLogin subclass, which looks up controls
 * by name and feeds key presses to the form. Each test runs inside its own new temporary folder
 * that is set as the current directory, so the relative file "loginrdp.properties" starts out
 * absent. Tests that need saved logins write them with Login and Gravar before building the
 * window, because the window reads the file when it is constructed. Each test then clicks buttons
 * or presses shortcuts, and checks the controls, the saved file, or the connection form that was
 * opened.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxMSTSCLib;
using ConexaoTS;
using Dravonix.Core.Util;
using Xunit;

namespace Testes
{
    /// <summary>
    /// Subclass used only to reach LoginConexao's protected members: the form's OnKeyDown and its
    /// Controls tree.
    /// </summary>
    public class JanelaLogin : LoginConexao
    {
        public JanelaLogin(string servidor = "", string login = "", string senha = "") : base(servidor, login, senha)
        {
        }

        public T Controle<T>(string nome) where T : Control
        {
            // The true argument searches nested containers too, and the first match is taken. A
            // missing name throws IndexOutOfRangeException, and a control of another type throws
            // InvalidCastException.
            return (T)Controls.Find(nome, true)[0];
        }

        public void Pressionar(Keys tecla)
        {
            // Calls the form's own key handler as if the key had reached the form.
            OnKeyDown(new KeyEventArgs(tecla));
            // Pumps pending messages so that work the handler posted has run before the test
            // asserts.
            Application.DoEvents();
        }
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder. The current
    /// directory is process-wide, which is why the assembly attribute in UtilTestes.cs turning off
    /// parallel runs matters here.
    /// </summary>
    public class ConexaoTSTestes : IDisposable
    {
        private readonly string pastaOriginal = Directory.GetCurrentDirectory();
        /// <summary>
        /// The Guid keeps folder names unique, so files left by other runs cannot leak into a test.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), "conexaots-" + Guid.NewGuid());

        public ConexaoTSTestes()
        {
            Directory.CreateDirectory(pasta);
            // From here on, the relative path used by Gravar, by the window and by the asserts
            // resolves inside the empty folder.
            Directory.SetCurrentDirectory(pasta);
        }

        public void Dispose()
        {
            // The original directory is restored first, so the temp folder is no longer the
            // current directory when it is removed.
            Directory.SetCurrentDirectory(pastaOriginal);
            // The recursive delete also removes every file a test wrote. It fails on read-only
            // files, so any test that sets that attribute must clear it.
            Directory.Delete(pasta, true);
        }

        /// <summary>
        /// Builds an entry the way the window stores one: the password is DES-encrypted with
        /// InfoLogin's key, and a null senha means "not remembered", giving gravaSenha false and an
        /// empty string. usuarioWindows defaults to the current user, and the window only lists
        /// entries for that user.
        /// </summary>
        private static InfoLogin Login(string servidor, string nome, string senha, string usuarioWindows = null)
        {
            Crypt crypt = new Crypt(CryptProvider.DES) { Key = InfoLogin.keyInfoLogin };
            return new InfoLogin
            {
                servidor = servidor,
                nome = nome,
                usuarioWindows = usuarioWindows ?? Environment.UserName,
                gravaSenha = senha != null,
                senha = senha == null ? "" : crypt.Encrypt(senha),
                automatico = true,
                impressoras = true
            };
        }

        private static void Gravar(params InfoLogin[] logins)
        {
            // Overwrites the saved-login file with exactly the given entries.
            ListaInfoLogin.Serializar(new ListaInfoLogin { lista = logins.ToList() }, "loginrdp.properties");
        }

        [Fact]
        public void IniciaComServidorUsuarioESenhaEFocaConectar()
        {
            JanelaLogin janela = new JanelaLogin("servidor1", "maria", "segredo");
            janela.Show();
            Application.DoEvents();

            Assert.Equal("servidor1", janela.Controle<ComboBox>("comboBoxIpServidor").Text);
            Assert.Equal("maria", janela.Controle<ComboBox>("comboBoxUsuario").Text);
            Assert.Equal("segredo", janela.Controle<TextBox>("textBoxSenha").Text);
            // With server, user and password all filled in by the constructor, focus starts on the
            // connect button.
            Assert.Same(janela.Controle<Button>("buttonConectar"), janela.ActiveControl);

            janela.Controle<Button>("buttonSair").PerformClick();
            // Sair closes the form, and closing disposes it.
            Assert.True(janela.IsDisposed);
        }

        [Fact]
        public void ListaLoginsDoUsuarioEPreencheSenhaLembrada()
        {
            // The second entry belongs to another Windows user, so only servidor1 should be
            // offered.
            Gravar(Login("servidor1", "maria", "segredo"), Login("servidor9", "outro", "x", "outroUsuario"));

            JanelaLogin janela = new JanelaLogin();

            Assert.Equal(new object[] { "servidor1" }, janela.Controle<ComboBox>("comboBoxIpServidor").Items.Cast<object>());
            Assert.Equal("maria", janela.Controle<ComboBox>("comboBoxUsuario").Text);
            Assert.Equal("segredo", janela.Controle<TextBox>("textBoxSenha").Text);
            Assert.True(janela.Controle<CheckBox>("checkBoxLembrarUsuario").Checked);
            Assert.True(janela.Controle<CheckBox>("checkBoxLembrarSenha").Checked);
            // The label reflects the options stored with the loaded login. Login sets only
            // impressoras, and the label ends in "I".
            Assert.Equal("IP/Servidor I", janela.Controle<Label>("label1").Text);
            janela.Close();
        }

        [Fact]
        public void ConectarSemServidorNaoGravaNada()
        {
            JanelaLogin janela = new JanelaLogin();
            janela.Show();
            janela.Controle<ComboBox>("comboBoxUsuario").Text = "maria";

            // The user is filled in but the server is empty, so the click must not save anything
            // or leave the window.
            janela.Controle<Button>("buttonConectar").PerformClick();

            Assert.False(File.Exists("loginrdp.properties"));
            Assert.True(janela.Visible);
            janela.Close();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConectarGravaLoginEAbreConexao(bool lembrarSenha)
        {
            JanelaLogin janela = new JanelaLogin();
            janela.Show();
            janela.Controle<ComboBox>("comboBoxIpServidor").Text = "servidor2";
            janela.Controle<ComboBox>("comboBoxUsuario").Text = "joao";
            janela.Controle<TextBox>("textBoxSenha").Text = "senha2";
            janela.Controle<CheckBox>("checkBoxLembrarUsuario").Checked = true;
            janela.Controle<CheckBox>("checkBoxLembrarSenha").Checked = lembrarSenha;
            // Shortcut pressed before connecting; its effect is checked only through the client
            // settings asserted below.
            janela.Pressionar(Keys.Control | Keys.F5);

            AxMsRdpClient9NotSafeForScripting cliente = null;
            string titulo = null;
            // The asserts after PerformClick expect this tick to have already run. The click must
            // therefore keep pumping messages, for example through a modal window, until the
            // connection form is gone.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Conexao conexao = Application.OpenForms.OfType<Conexao>().FirstOrDefault();
                // Waits until the connection form exists, and ignores any tick that is already
                // queued after the client has been captured.
                if (conexao == null || cliente != null)
                {
                    return;
                }
                titulo = conexao.Text;
                // Assumes the RDP ActiveX client is the first child control of the connection
                // form.
                cliente = (AxMsRdpClient9NotSafeForScripting)conexao.Controls[0];
                timer.Stop();
                // Ending the session is what lets the connection finish and the click return.
                cliente.Disconnect();
            };
            timer.Start();
            janela.Controle<Button>("buttonConectar").PerformClick();

            Assert.Equal("servidor2", titulo);
            Assert.Equal("servidor2", cliente.Server);
            Assert.Equal("joao", cliente.UserName);
            Assert.Equal(16, cliente.ColorDepth);
            Assert.True(cliente.AdvancedSettings9.RedirectPrinters);
            Assert.False(cliente.AdvancedSettings9.RedirectDrives);
            // After a connection, the login window has been closed and disposed.
            Assert.True(janela.IsDisposed);

            InfoLogin salvo = ListaInfoLogin.Desserealizar("loginrdp.properties").lista.Single();
            Assert.Equal("servidor2", salvo.servidor);
            Assert.Equal("joao", salvo.nome);
            Assert.Equal(lembrarSenha, salvo.gravaSenha);
            // The password is never stored as plain text, whether or not it is remembered.
            Assert.DoesNotContain("senha2", salvo.senha);
            // An empty stored password means "not remembered" and is not decrypted. Otherwise,
            // decrypting with the same DES key must give back "senha2".
            Assert.Equal(lembrarSenha ? "senha2" : "", salvo.senha == "" ? "" : new Crypt(CryptProvider.DES) { Key = InfoLogin.keyInfoLogin }.Decrypt(salvo.senha));
        }

        [Fact]
        public void DeleteComListaAbertaRemoveServidorDoArquivo()
        {
            // servidor2 is saved without a password (null gives gravaSenha false).
            Gravar(Login("servidor1", "maria", "segredo"), Login("servidor2", "joao", null));
            JanelaLogin janela = new JanelaLogin();
            janela.Show();
            ComboBox servidores = janela.Controle<ComboBox>("comboBoxIpServidor");
            servidores.SelectedIndex = 1;
            // Delete removes the selected entry only while the list is dropped down.
            servidores.DroppedDown = true;

            janela.Pressionar(Keys.Delete);
            servidores.DroppedDown = false;

            // The entry must be gone both from the saved file and from the combo box items.
            Assert.Equal(new[] { "servidor1" }, ListaInfoLogin.Desserealizar("loginrdp.properties").lista.Select(l => l.servidor));
            Assert.Equal(new object[] { "servidor1" }, servidores.Items.Cast<object>());
            janela.Close();
        }

        [Fact]
        public void AtalhosMarcamImpressorasDiscosCorESomenteLeitura()
        {
            Gravar(Login("servidor1", "maria", null));
            JanelaLogin janela = new JanelaLogin();
            janela.Pressionar(Keys.Control | Keys.F6);
            // From the printers-only login, these two shortcuts change the option marks so that
            // the label reads "ID 8".
            janela.Pressionar(Keys.Control | Keys.F7);

            Assert.Equal("IP/Servidor ID 8", janela.Controle<Label>("label1").Text);

            // Ctrl+F9 marks the saved file read-only.
            janela.Pressionar(Keys.Control | Keys.F9);
            Assert.True(File.GetAttributes("loginrdp.properties").HasFlag(FileAttributes.ReadOnly));
            // Cleared so that the recursive delete in Dispose can remove the file.
            File.SetAttributes("loginrdp.properties", FileAttributes.Normal);
            janela.Close();
        }

        [Fact]
        public void EnterNoServidorPreenchidoPassaAoProximoCampo()
        {
            JanelaLogin janela = new JanelaLogin();
            ComboBox servidor = janela.Controle<ComboBox>("comboBoxIpServidor");
            // OnKeyDown is protected on Control, so reflection is used to call the combo box's own
            // handler. Pressionar only reaches the form's handler.
            System.Reflection.MethodInfo onKeyDown = typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            KeyEventArgs vazio = new KeyEventArgs(Keys.Return);
            KeyEventArgs preenchido = new KeyEventArgs(Keys.Return);

            // With an empty server, Enter is left unhandled.
            onKeyDown.Invoke(servidor, new object[] { vazio });
            servidor.Text = "servidor1";
            // With text present, the handler consumes Enter and moves focus on to the next field.
            onKeyDown.Invoke(servidor, new object[] { preenchido });

            Assert.False(vazio.Handled);
            Assert.True(preenchido.Handled);
            janela.Close();
        }

        [Fact]
        public void LembrarSenhaELembrarUsuarioAndamJuntos()
        {
            JanelaLogin janela = new JanelaLogin();
            CheckBox lembrarUsuario = janela.Controle<CheckBox>("checkBoxLembrarUsuario");
            CheckBox lembrarSenha = janela.Controle<CheckBox>("checkBoxLembrarSenha");

            lembrarSenha.Checked = true;
            // Checking "remember password" also checks "remember user", and unchecking the user
            // clears the password again.
            Assert.True(lembrarUsuario.Checked);

            lembrarUsuario.Checked = false;
            Assert.False(lembrarSenha.Checked);
            janela.Close();
        }
    }
}
