/*
 * Shows a Remote Desktop session filling the window. The constructor copies the connection
 * settings into the ActiveX control, Shown starts the connection once the window is visible, and
 * any disconnection closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AxMSTSCLib;

namespace ConexaoTS
{
    public class Conexao : Form
    {
        private AxMsRdpClient9NotSafeForScripting rdpCliente;

        public Conexao(string servidor, string usuario, string senha, bool impressoras, bool discos, int cor, string nome)
        {
            // This must run first because it creates rdpCliente, so the assignments below would
            // otherwise throw NullReferenceException.
            InitializeComponent();
            // A null or empty nome titles the window with the server alone; nome "Caixa" with
            // servidor "srv01" gives "Caixa - srv01".
            Text = string.IsNullOrEmpty(nome) ? servidor : nome + " - " + servidor;
            rdpCliente.Server = servidor;
            rdpCliente.UserName = usuario;
            rdpCliente.AdvancedSettings9.ClearTextPassword = senha;
            rdpCliente.ColorDepth = cor;
            rdpCliente.AdvancedSettings9.RedirectPrinters = impressoras;
            rdpCliente.AdvancedSettings9.RedirectDrives = discos;
        }

        private void Conexao_Shown(object sender, EventArgs e)
        {
            rdpCliente.Connect();
        }

        private void rdpCliente_OnDisconnected(object sender, IMsTscAxEvents_OnDisconnectedEvent e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.rdpCliente = new AxMsRdpClient9NotSafeForScripting();
            this.SuspendLayout();
            // 
            // rdpCliente
            // 
            this.rdpCliente.Dock = DockStyle.Fill;
            this.rdpCliente.Name = "rdpCliente";
            this.rdpCliente.OnDisconnected += new IMsTscAxEvents_OnDisconnectedEventHandler(this.rdpCliente_OnDisconnected);
            // 
            // Conexao
            // 
            this.ClientSize = new Size(1024, 768);
            this.Controls.Add(this.rdpCliente);
            this.Icon = Properties.Resources.logoDravonixERP;
            this.Name = "Conexao";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.Conexao_Shown);
            this.ResumeLayout(false);
        }
    }
}
