/*
 * Runs a login dialog that fills the server, user and password fields from entries saved in
 * loginrdp.properties for the current Windows user. It then saves the choices and opens a Conexao
 * dialog with them. The constructor calls CarregarDados, which loads the file into usuarios and
 * fills the combo boxes. It then runs comboBoxUsuario_Validating to restore the password and flags
 * of the matching entry. buttonConectar_Click calls GravarDados to update or add that entry and
 * rewrite the file before showing Conexao. Ctrl key combinations toggle flags, remove entries, or
 * delete the file.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Dravonix.Core.Util;

namespace ConexaoTS
{
    public class LoginConexao : Form
    {
        /// <summary>
        /// In-memory copy of the file's entries; it is null when no file exists or the read fails,
        /// and it is replaced by CarregarDados, ExcluirAtalho and the delete-file shortcut.
        /// </summary>
        public ListaInfoLogin usuarios;

        /// <summary>
        /// Passed to Conexao and saved into entries; both start false, are loaded from the matching
        /// entry during validation, and are toggled with Ctrl+F5 and Ctrl+F6.
        /// </summary>
        private bool impressoras;
        private bool discos;
        /// <summary>
        /// Gate for comboBoxUsuario_Validating: it is set true when the server selection changes or
        /// data is reloaded, and cleared once an entry has been applied, so later validations do
        /// not overwrite what the user typed.
        /// </summary>
        private bool recarregarDadosCombo;

        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private ComboBox comboBoxIpServidor;
        private Label label2;
        private ComboBox comboBoxUsuario;
        private Label label3;
        private CheckBox checkBoxLembrarUsuario;
        private CheckBox checkBoxLembrarSenha;
        private Button buttonConectar;
        private Button buttonSair;
        private TextBox textBoxSenha;
        private Label labelHelp;

        /// <summary>
        /// Passed to Conexao; Ctrl+F7 flips it between 16 and 8, and label1 shows it after each
        /// key.
        /// </summary>
        private int cor = 16;
        private string servidor = "";
        private string login = "";
        private string senha = "";
        /// <summary>
        /// The constructor always assigns its nome argument here, so this initial value is
        /// replaced, by an empty string when no argument is given.
        /// </summary>
        private string nome = "DRAVONIX";
        /// <summary>
        /// True means the fields come from saved entries; false means the caller supplied the
        /// server, login and password directly.
        /// </summary>
        private bool validar = true;

        public LoginConexao(string servidor = "", string login = "", string senha = "", string nome = "")
        {
            try
            {
                InitializeComponent();
                this.servidor = servidor;
                this.login = login;
                this.senha = senha;
                this.nome = nome;

                // The saved-data lookup is skipped only when all three values are non-empty; for
                // example, a servidor and login with an empty senha keep validar true.
                if (!string.IsNullOrEmpty(servidor) && !string.IsNullOrEmpty(login) && !string.IsNullOrEmpty(senha))
                {
                    validar = false;
                }

                ToolTip toolTip = new ToolTip() { ShowAlways = true };
                toolTip.SetToolTip(labelHelp, "Ctrl+F5 (Impressoras)\r\n"+
                                              "Ctrl+F (Discos)\r\n" +
                                              "Ctrl+F9 (ReadOnly)\r\n" +
                                              "Ctrl+F10 (Abre Pasta)\r\n" +
                                              "Ctrl+Shit+Delete(Remover).");
                impressoras = false;
                discos = false;
                // Runs after validar is decided, because CarregarDados branches on it.
                CarregarDados();
                if (!validar)
                {
                    buttonConectar.Focus();
                }
            }
            catch (Exception)
            {

            }
        }

        private void GravarDados()
        {
            salvarConfiguracaoLogin();
        }

        ///<summary>
        ///Salva uma lista de objetos InfoLogin que pertence a objeto
        ///ListaInfoLogin.
        ///</summary>
        private void salvarConfiguracaoLogin()
        {
            // Uses the same key as the decrypt in comboBoxUsuario_Validating, so a stored senha
            // can be read back.
            Crypt c = new Crypt(CryptProvider.DES);
            c.Key = InfoLogin.keyInfoLogin;
            if (usuarios == null)
            {
                usuarios = new ListaInfoLogin();
            }

            if (usuarios.lista == null)
            {
                usuarios.lista = new System.Collections.Generic.List<InfoLogin>();
            }

            // An entry matches on server text and the current Windows user. A match with "remember
            // user" unchecked is only marked here and removed after the loop, because removing
            // from a List inside its foreach throws InvalidOperationException.
            bool contem = false;
            InfoLogin remover = null;

            if (usuarios.lista.Count > 0)
            {
                foreach (InfoLogin obj in usuarios.lista)
                {
                    if (obj.servidor.Equals(comboBoxIpServidor.Text) && obj.usuarioWindows.Equals(Environment.UserName))
                    {
                        contem = true;

                        if (checkBoxLembrarUsuario.Checked)
                        {
                            // Apenas altera as configurações.
                            obj.servidor = comboBoxIpServidor.Text;
                            obj.nome = comboBoxUsuario.Text;
                            if (checkBoxLembrarSenha.Checked)
                            {
                                obj.gravaSenha = true;
                                obj.senha = c.Encrypt(textBoxSenha.Text);
                            }
                            else
                            {
                                obj.gravaSenha = false;
                                obj.senha = "";
                            }
                            // Only this update path sets automatico; a newly added entry keeps
                            // false until it is saved a second time with "remember user" checked.
                            obj.automatico = true;
                            obj.impressoras = impressoras;
                            obj.discos = discos;
                        }
                        else
                        {
                            remover = obj;
                        }
                    }
                }
            }
            // Example: an existing entry with "remember user" unchecked is removed. When no entry
            // exists, a new one is added even if that box is unchecked; it then carries only the
            // server, the Windows user and the flags, and nome stays null.
            if (contem)
            {
                if (remover != null)
                {
                    usuarios.lista.Remove(remover);
                }
            }
            else
            {
                InfoLogin obj = new InfoLogin();
                obj.usuarioWindows = Environment.UserName;
                obj.servidor = comboBoxIpServidor.Text;
                obj.impressoras = impressoras;
                obj.discos = discos;
                if (checkBoxLembrarUsuario.Checked)
                {
                    obj.nome = comboBoxUsuario.Text;

                    if (checkBoxLembrarSenha.Checked)
                    {
                        obj.gravaSenha = true;
                        obj.senha = c.Encrypt(textBoxSenha.Text);
                    }
                    else
                    {
                        obj.gravaSenha = false;
                        obj.senha = "";
                    }
                }
                usuarios.lista.Add(obj);
            }
            try
            {
                // If the file is read-only, Serializar throws from File.Create, and the catch
                // below skips the save.
                ListaInfoLogin.Serializar(usuarios, @"loginrdp.properties");
                // Holding Ctrl while connecting marks the file read-only after it is written;
                // ModifierKeys reads the keyboard state at that moment.
                if ((ModifierKeys & Keys.Control) == Keys.Control)
                {
                    File.SetAttributes("loginrdp.properties", FileAttributes.ReadOnly);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only comboBoxIpServidor is cleared before refilling; comboBoxUsuario keeps any items it
        /// already has.
        /// </summary>
        private void CarregarDados()
        {
            if (File.Exists(@"loginrdp.properties"))
            {
                comboBoxIpServidor.Items.Clear();

                usuarios = ListaInfoLogin.Desserealizar(@"loginrdp.properties");

                if (usuarios != null)
                {
                    if (usuarios.lista.Count > 0)
                    {
                        foreach (InfoLogin item in usuarios.lista)
                        {
                            if (item.usuarioWindows.Equals(Environment.UserName))
                            {
                                // Each entry of this Windows user adds its server, and adds its
                                // name only when the name is non-empty.
                                comboBoxIpServidor.Items.Add(item.servidor);

                                if (!string.IsNullOrEmpty(item.nome))
                                {
                                    comboBoxUsuario.Items.Add(item.nome);
                                }
                            }
                        }
                    }
                }
            }
            // Caller-supplied values overwrite the fields, and the selection and lookup below are
            // skipped.
            if (!validar)
            {
                comboBoxIpServidor.Text = servidor;
                comboBoxUsuario.Text = login;
                textBoxSenha.Text = senha;
                buttonConectar.Focus();
                return;
            }
            if (comboBoxIpServidor.Items.Count > 0)
            {
                comboBoxIpServidor.SelectedIndex = 0;
            }
            if (comboBoxUsuario.Items.Count > 0)
            {
                comboBoxUsuario.SelectedIndex = 0;
            }
            // Opens the gate and calls the validation handler directly, so the first listed
            // entry's password and flags are filled in at start-up.
            recarregarDadosCombo = true;
            comboBoxUsuario_Validating(comboBoxUsuario, new System.ComponentModel.CancelEventArgs());
        }

        /// <summary>
        /// Handles Validating for both combo boxes. It looks for the first entry whose server,
        /// Windows user and name equal the current fields. It then fills the password (decrypted
        /// only when gravaSenha is set), the checkboxes, the flags and label1, and closes the gate.
        /// </summary>
        private void comboBoxUsuario_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                if (!validar)
                {
                    return;
                }
                if (usuarios != null)
                {
                    foreach (var item in usuarios.lista)
                    {
                        // When the gate is closed, the first iteration returns, so no entry is
                        // applied until a selection change or reload reopens it.
                        if (!recarregarDadosCombo)
                        {
                            return;
                        }
                        if (item.servidor != null)
                        {
                            if (item.servidor.Equals(comboBoxIpServidor.Text))
                            {
                                if (item.usuarioWindows != null)
                                {
                                    if (item.usuarioWindows.Equals(Environment.UserName))
                                    {
                                        if (item.nome != null)
                                        {
                                            if (item.nome.Equals(comboBoxUsuario.Text))
                                            {
                                                // Achou o usuário na lista.
                                                // Preenche os dados para conectar automático.
                                                checkBoxLembrarUsuario.Checked = true;
                                                if (item.automatico)
                                                {
                                                    checkBoxLembrarUsuario.Checked = true;
                                                }
                                                if (item.gravaSenha)
                                                {
                                                    Crypt c = new Crypt(CryptProvider.DES);
                                                    c.Key = InfoLogin.keyInfoLogin;
                                                    if (item.senha != null)
                                                        textBoxSenha.Text = c.Decrypt(item.senha);
                                                    comboBoxUsuario.Text = item.nome;
                                                    checkBoxLembrarSenha.Checked = true;
                                                }
                                                else
                                                {
                                                    checkBoxLembrarSenha.Checked = false;
                                                    textBoxSenha.Text = "";
                                                }
                                                impressoras = item.impressoras;
                                                discos = item.discos;
                                                // Unlike the key handler, this label omits cor; for
                                                // example, impressoras on and discos off gives
                                                // "IP/Servidor I".
                                                label1.Text = "IP/Servidor " + (impressoras ? "I" : "") + (discos ? "D" : "");
                                                if (item.automatico && item.gravaSenha)
                                                {
                                                    buttonConectar.Focus();
                                                }
                                                if (!validar)
                                                {
                                                    buttonConectar.Focus();
                                                }
                                                recarregarDadosCombo = false;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // With a list loaded but no match, the fields stay as they are; only a null
                    // usuarios resets the password and "remember user".
                    return;
                }
                textBoxSenha.Text = "";
                checkBoxLembrarUsuario.Checked = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Together with the next handler, this keeps the rule that a remembered password implies a
        /// remembered user: unchecking user unchecks password, and checking password checks user.
        /// </summary>
        private void checkBoxLembrarUsuario_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxLembrarUsuario.Checked)
            {
                checkBoxLembrarSenha.Checked = false;
            }
        }

        private void checkBoxLembrarSenha_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLembrarSenha.Checked)
            {
                checkBoxLembrarUsuario.Checked = true;
            }
        }

        private void buttonSair_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// An empty server box takes focus and stops the connect. Otherwise the method saves, hides
        /// this form and shows Conexao modally; Close runs only after that dialog returns.
        /// </summary>
        private void buttonConectar_Click(object sender, EventArgs e)
        {
            try
            {
                if (!validar)
                {
                    buttonConectar.Focus();
                }
                if (string.IsNullOrEmpty(comboBoxIpServidor.Text))
                {
                    comboBoxIpServidor.Focus();
                    return;
                }
                GravarDados();
                ShowIcon = false;
                Hide();
                new Conexao(comboBoxIpServidor.Text, comboBoxUsuario.Text, textBoxSenha.Text, impressoras, discos, cor, nome).ShowDialog();
                Close();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enter advances only when the box has text, so an empty field keeps focus.
        /// </summary>
        private void comboBoxIpServidor_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxIpServidor.Text))
                {
                    TabEnter(sender, e);
                }
            }
            catch
            {
            }
        }

        private void comboBoxUsuario_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(comboBoxUsuario.Text))
                {
                    TabEnter(sender, e);
                }
            }
            catch
            {
            }
        }

        private void textBoxSenha_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(textBoxSenha.Text))
                {
                    TabEnter(sender, e);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tecla Tab quando apertado o Enter
        /// </summary>
        private void TabEnter(object sender, KeyEventArgs e)
        {
            // Marks the key handled and sends Tab, so Enter moves focus the same way Tab does.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                SendKeys.Send("{TAB}");
            }
        }

        /// <summary>
        /// KeyPreview is on, so this handler sees keys before the focused control. Each shortcut is
        /// tested on its own, and label1 is refreshed after any key.
        /// </summary>
        private void LoginConexao_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Control && e.KeyCode == Keys.F5)
                {
                    impressoras = !impressoras;
                }
                if (e.Control && e.KeyCode == Keys.F6)
                {
                    discos = !discos;
                }
                if (e.Control && e.KeyCode == Keys.F7)
                {
                    if (cor == 16)
                    {
                        cor = 8;
                    }
                    else
                    {
                        cor = 16;
                    }
                }
                // Ctrl+F9 or Delete removes entries only while the server drop-down is open with
                // an item selected; Ctrl+Shift+Delete also passes this test.
                if ((e.Control && e.KeyCode == Keys.F9) || e.KeyCode == Keys.Delete)
                {
                    if (comboBoxIpServidor.DroppedDown && comboBoxIpServidor.SelectedItem != null)
                    {
                        ExcluirAtalho(comboBoxIpServidor.SelectedItem.ToString());
                    }
                }
                // Example: impressoras on, discos off and cor 8 give "IP/Servidor I 8".
                label1.Text = "IP/Servidor " + (impressoras ? "I" : "") + (discos ? "D" : "") + " " + cor;

                if (e.Control && e.KeyCode == Keys.F9)
                {
                    // Runs after ExcluirAtalho, so the entry removal is written before the file
                    // becomes read-only.
                    File.SetAttributes("loginrdp.properties", FileAttributes.ReadOnly);
                }
                if (e.Control && e.KeyCode == Keys.F10)
                {
                    // Starting a directory path through the shell opens that folder.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(Path.GetDirectoryName(Application.ExecutablePath)));
                }
                if ((e.Control && e.Shift && e.KeyCode == Keys.Delete) && MessageBox.Show("Deseja remover arquivo [loginrdp.properties]?", "Confirmação", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
                {
                    // The read-only attribute is cleared first, because File.Delete fails on a
                    // read-only file.
                    File.SetAttributes("loginrdp.properties", FileAttributes.Normal);
                    File.Delete("loginrdp.properties");
                    // Resets the in-memory list and all fields, then reloads; with no file left,
                    // CarregarDados only applies caller values or runs the lookup.
                    usuarios = new ListaInfoLogin();
                    comboBoxIpServidor.Items.Clear();
                    comboBoxIpServidor.Text = "";
                    comboBoxUsuario.Items.Clear();
                    comboBoxUsuario.Text = "";
                    textBoxSenha.Text = "";
                    CarregarDados();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps every entry whose server differs from the given text, across all Windows users,
        /// rewrites the file and reloads the combos. For example, removing "srv1" drops that
        /// server's entries for every user.
        /// </summary>
        private void ExcluirAtalho(string remover)
        {
            if (usuarios == null)
            {
                return;
            }
            System.Collections.Generic.List<InfoLogin> salvar = new System.Collections.Generic.List<InfoLogin>();
            foreach (InfoLogin obj in usuarios.lista)
            {
                if (!obj.servidor.Equals(remover))
                {
                    salvar.Add(obj);
                }
            }
            usuarios.lista = salvar;
            // If the file is read-only, this throws from File.Create, the exception reaches the
            // key handler's catch, and the reload is skipped.
            ListaInfoLogin.Serializar(usuarios, @"loginrdp.properties");
            CarregarDados();
        }

        /// <summary>
        /// Reopens the gate so the next validation applies the entry for the newly chosen server.
        /// </summary>
        private void comboBoxIpServidor_SelectedIndexChanged(object sender, EventArgs e)
        {
            recarregarDadosCombo = true;
        }

        /// <summary>
        /// With caller-supplied values, the buttons get the first tab positions; otherwise the
        /// server box does.
        /// </summary>
        private void LoginConexao_Load(object sender, EventArgs e)
        {
            try
            {
                if (!validar)
                {
                    buttonConectar.TabIndex = 0;
                    buttonSair.TabIndex = 1;
                }
                else
                {
                    comboBoxIpServidor.TabIndex = 0;
                }
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls from resources; both combo boxes route Validating to
        /// comboBoxUsuario_Validating, and KeyPreview sends keys to LoginConexao_KeyDown first.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginConexao));
            this.label1 = new Label();
            this.comboBoxIpServidor = new ComboBox();
            this.label2 = new Label();
            this.comboBoxUsuario = new ComboBox();
            this.label3 = new Label();
            this.checkBoxLembrarUsuario = new CheckBox();
            this.checkBoxLembrarSenha = new CheckBox();
            this.buttonConectar = new Button();
            this.buttonSair = new Button();
            this.textBoxSenha = new TextBox();
            this.labelHelp = new Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // comboBoxIpServidor
            // 
            this.comboBoxIpServidor.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxIpServidor, "comboBoxIpServidor");
            this.comboBoxIpServidor.Name = "comboBoxIpServidor";
            this.comboBoxIpServidor.SelectedIndexChanged += new EventHandler(this.comboBoxIpServidor_SelectedIndexChanged);
            this.comboBoxIpServidor.KeyDown += new KeyEventHandler(this.comboBoxIpServidor_KeyDown);
            this.comboBoxIpServidor.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxUsuario_Validating);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // comboBoxUsuario
            // 
            this.comboBoxUsuario.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxUsuario, "comboBoxUsuario");
            this.comboBoxUsuario.Name = "comboBoxUsuario";
            this.comboBoxUsuario.KeyDown += new KeyEventHandler(this.comboBoxUsuario_KeyDown);
            this.comboBoxUsuario.Validating += new System.ComponentModel.CancelEventHandler(this.comboBoxUsuario_Validating);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // checkBoxLembrarUsuario
            // 
            resources.ApplyResources(this.checkBoxLembrarUsuario, "checkBoxLembrarUsuario");
            this.checkBoxLembrarUsuario.Name = "checkBoxLembrarUsuario";
            this.checkBoxLembrarUsuario.TabStop = false;
            this.checkBoxLembrarUsuario.UseVisualStyleBackColor = true;
            this.checkBoxLembrarUsuario.CheckedChanged += new EventHandler(this.checkBoxLembrarUsuario_CheckedChanged);
            // 
            // checkBoxLembrarSenha
            // 
            resources.ApplyResources(this.checkBoxLembrarSenha, "checkBoxLembrarSenha");
            this.checkBoxLembrarSenha.Name = "checkBoxLembrarSenha";
            this.checkBoxLembrarSenha.TabStop = false;
            this.checkBoxLembrarSenha.UseVisualStyleBackColor = true;
            this.checkBoxLembrarSenha.CheckedChanged += new EventHandler(this.checkBoxLembrarSenha_CheckedChanged);
            // 
            // buttonConectar
            // 
            resources.ApplyResources(this.buttonConectar, "buttonConectar");
            this.buttonConectar.Name = "buttonConectar";
            this.buttonConectar.UseVisualStyleBackColor = true;
            this.buttonConectar.Click += new EventHandler(this.buttonConectar_Click);
            // 
            // buttonSair
            // 
            resources.ApplyResources(this.buttonSair, "buttonSair");
            this.buttonSair.Name = "buttonSair";
            this.buttonSair.UseVisualStyleBackColor = true;
            this.buttonSair.Click += new EventHandler(this.buttonSair_Click);
            // 
            // textBoxSenha
            // 
            resources.ApplyResources(this.textBoxSenha, "textBoxSenha");
            this.textBoxSenha.Name = "textBoxSenha";
            this.textBoxSenha.KeyDown += new KeyEventHandler(this.textBoxSenha_KeyDown);
            // 
            // labelHelp
            // 
            resources.ApplyResources(this.labelHelp, "labelHelp");
            this.labelHelp.Name = "labelHelp";
            // 
            // LoginConexao
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.textBoxSenha);
            this.Controls.Add(this.buttonSair);
            this.Controls.Add(this.buttonConectar);
            this.Controls.Add(this.checkBoxLembrarSenha);
            this.Controls.Add(this.checkBoxLembrarUsuario);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxUsuario);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxIpServidor);
            this.Controls.Add(this.label1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginConexao";
            this.Load += new EventHandler(this.LoginConexao_Load);
            this.KeyDown += new KeyEventHandler(this.LoginConexao_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
