// Stand-in for the Remote Desktop ActiveX client (MsTscAx, interop namespaces AxMSTSCLib and MSTSCLib).
// There is no COM here: this plain control holds only the members Conexao calls. Connect shows in
// the control what it was given (never the password); Disconnect raises OnDisconnected.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MSTSCLib
{
    public interface IMsRdpClientAdvancedSettings8
    {
        string ClearTextPassword { set; }
        bool RedirectPrinters { get; set; }
        bool RedirectDrives { get; set; }
    }
}

namespace AxMSTSCLib
{
    public class IMsTscAxEvents_OnDisconnectedEvent
    {
        public int discReason;

        public IMsTscAxEvents_OnDisconnectedEvent(int discReason)
        {
            this.discReason = discReason;
        }
    }

    public delegate void IMsTscAxEvents_OnDisconnectedEventHandler(object sender, IMsTscAxEvents_OnDisconnectedEvent e);

    public class AxMsRdpClient9NotSafeForScripting : Control
    {
        private class Configuracoes : MSTSCLib.IMsRdpClientAdvancedSettings8
        {
            /// <summary>
            /// The password is discarded here, unlike the real control, where ClearTextPassword
            /// supplies the credential used at logon.
            /// </summary>
            public string ClearTextPassword { set { } }
            public bool RedirectPrinters { get; set; }
            public bool RedirectDrives { get; set; }
        }

        private readonly Configuracoes configuracoes = new Configuracoes();
        private readonly Label labelEstado = new Label();

        public event IMsTscAxEvents_OnDisconnectedEventHandler OnDisconnected;

        public string Server { get; set; }
        public string UserName { get; set; }
        public int ColorDepth { get; set; }

        public MSTSCLib.IMsRdpClientAdvancedSettings8 AdvancedSettings9
        {
            get { return configuracoes; }
        }

        public AxMsRdpClient9NotSafeForScripting()
        {
            BackColor = Color.Black;
            labelEstado.Dock = DockStyle.Fill;
            labelEstado.ForeColor = Color.White;
            labelEstado.TextAlign = ContentAlignment.MiddleCenter;
            Controls.Add(labelEstado);
        }

        /// <summary>
        /// The real control connects asynchronously and raises OnDisconnected when the attempt
        /// fails or the session ends; this only fills the label and never raises the event.
        /// </summary>
        public void Connect()
        {
            Text = "Sessão remota (controle substituto)\r\n" +
                   "Servidor: " + Server + "\r\n" +
                   "Usuário: " + UserName + "\r\n" +
                   "Cores: " + ColorDepth + " bits\r\n" +
                   "Impressoras: " + (configuracoes.RedirectPrinters ? "sim" : "não") + "\r\n" +
                   "Discos: " + (configuracoes.RedirectDrives ? "sim" : "não");
            labelEstado.Text = Text;
        }

        public void Disconnect()
        {
            labelEstado.Text = "Desconectado";
            OnDisconnected?.Invoke(this, new IMsTscAxEvents_OnDisconnectedEvent(1));
        }
    }
}
