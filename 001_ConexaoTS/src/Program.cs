/*
 * Runs a LoginConexao window. With three or more arguments it receives the first three and the
 * fourth, or "" when there is none; otherwise the parameterless constructor is used.
 */
using System;
using System.Windows.Forms;

namespace ConexaoTS
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length >= 3)
            {
                Application.Run(new LoginConexao(args[0], args[1], args[2], args.Length > 3 ? args[3] : ""));
            }
            else
            {
                Application.Run(new LoginConexao());
            }
        }
    }
}
