/*
 * Entry point: it runs Form1 as the main form, and ApplicationName supplies the window titles of
 * every wizard step.
 */
using System;
using System.Windows.Forms;

namespace config_server
{
    static class Program
    {
        public const string ApplicationName = "Assistente de Configuração do SYSMON";

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
