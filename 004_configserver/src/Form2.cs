/*
 * Second wizard page: the user either keeps an existing database server or gets an installer
 * package that is stored beside the executable and runs it. Picking the first option enables
 * Avançar at once. Picking the second reveals a button that runs the package if it is already on
 * disk, or otherwise starts UserDownload1 and waits for its events. Download completion and the
 * retry button both lead to Carrega_instalacao_mysql. That method blocks until the installer
 * exits, then enables Avançar or shows the retry button.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using config_server_UserDownload;
using Microsoft.VisualBasic;


namespace config_server
{
    public partial class Form2 : global::System.Windows.Forms.Form
    {
        public Form2()
        {
            InitializeComponent();
            // Load and the three UserDownload1 events are wired here, so subscribing them again
            // anywhere else would run each handler twice.
            Load += Form2_Load;
            UserDownload1.download_concluido += UserDownload1_download_concluido;
            UserDownload1.sattus_download += UserDownload1_sattus_download;
            UserDownload1.Erro_download += UserDownload1_Erro_download;
        }

        private System.Reflection.Assembly a = typeof(Form2).Assembly;
        private void Form2_Load(object sender, System.EventArgs e)
        {
            this.Text = Program.ApplicationName + " - " + string.Format("Versão {0}", a.ImageRuntimeVersion);
        }

        /// <summary>
        /// The existing-server option needs no download, so Avançar is enabled and the download
        /// controls are hidden.
        /// </summary>
        private void RadioButton1_CheckedChanged(object sender, System.EventArgs e)
        {
            Button1.Enabled = true;
            Button4.Visible = false;
            LinkLabel1.Visible = false;
        }

        private void RadioButton2_CheckedChanged(object sender, System.EventArgs e)
        {
            Button1.Enabled = false;
            Button4.Visible = true;
            LinkLabel1.Visible = true;
        }

        /// <summary>
        /// Both radios and this button are locked so the choice cannot change mid-download; nothing
        /// on this page enables them again.
        /// </summary>
        private void Button4_Click(object sender, System.EventArgs e)
        {
            Button1.Enabled = false;
            Button4.Enabled = false;
            RadioButton1.Enabled = false;
            RadioButton2.Enabled = false;
            Label2.Text = "Aguarde em quando o assistente faz o download Do Mysql Server, a instalação será iniciada automaticamente!";
            Label2.Visible = true;

            // If the package is already present, the download is skipped and the installer runs
            // immediately, and the return keeps UserDownload1 hidden.
            if (File.Exists(Directory.GetParent(Application.ExecutablePath).FullName + @"\mysql-5.5.62-winx64.msi"))
            {
                WindowState = FormWindowState.Minimized;
                Carrega_instalacao_mysql();
                return;
            }

            UserDownload1.Visible = true;
            // This returns right away; progress, completion and errors arrive later through the
            // handlers subscribed in the constructor.
            UserDownload1.start("mysql-5.1.42-winx64", Properties.Settings.Default.url_mysql, Directory.GetParent(Application.ExecutablePath).FullName + @"\mysql-5.5.62-winx64.msi");
            Label2.Text += Environment.NewLine + "Baixando: " + Properties.Settings.Default.url_mysql;
        }

        private void Button5_Click(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
            Button5.Visible = false;
            Carrega_instalacao_mysql();
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            if (Interaction.MsgBox("Tem certeza que deseja cancelar o assistente de configuração do SYSMON?", (MsgBoxStyle)((long)MsgBoxStyle.YesNo + (long)MsgBoxStyle.Question), "Assistente do SYSMON") == MsgBoxResult.Yes)
            {
                Environment.Exit(0);
            }
        }

        private void Button3_Click(object sender, System.EventArgs e)
        {
            var _with1 = new Form1();
            _with1.Show();
            this.Hide();
        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
            var _with2 = new Form3();
            _with2.Show();
            this.Hide();
        }

        public void UserDownload1_sattus_download(string status_)
        {
            Label2.Text = status_;
        }

        /// <summary>
        /// The file's presence is checked again before installing. If it is missing, only a message
        /// appears and the locked controls stay disabled, leaving Voltar or Cancelar.
        /// </summary>
        public void UserDownload1_download_concluido(string id_controle)
        {
            if (File.Exists(Directory.GetParent(Application.ExecutablePath).FullName + @"\mysql-5.5.62-winx64.msi"))
            {
                UserDownload1.Visible = false;
                WindowState = FormWindowState.Minimized;
                Carrega_instalacao_mysql();
                return;
            }

            MessageBox.Show("O arquivo do MYSQL não foi encontrado, talvez seu usuário não tenha permissão para baixar ou salvar arquivos, solicite ajuda do seu responsavel pelo TI ou técnico de confiança!", "Assistente de Configuração do SYSMON", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// The error is only reported; no control is enabled again here.
        /// </summary>
        public void UserDownload1_Erro_download(string mensagem_)
        {
            MessageBox.Show(mensagem_, "Assitente de configuração do SYSMON", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// WaitForExit blocks the UI thread until the installer closes. Every caller minimizes the
        /// form first, and it is restored to Normal on both success and failure.
        /// </summary>
        public void Carrega_instalacao_mysql()
        {
            ProcessStartInfo startinfo = new ProcessStartInfo(Directory.GetParent(Application.ExecutablePath).FullName + @"\mysql-5.5.62-winx64.msi");
            startinfo.WindowStyle = ProcessWindowStyle.Normal;
            try
            {
                Process.Start(startinfo).WaitForExit();
                WindowState = System.Windows.Forms.FormWindowState.Normal;
                return;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Um erro interrompeu a instalação do MYSQL" + Environment.NewLine + ex.Message + Environment.NewLine + "Verifique se seu usuário tem permissão para instalar softwares, em caso de duvida, solicite ajuda ao seu responsavel pelo TI.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Label2.Text = "Um erro interrompeu a instalação, você pode tentar novamente clicando no botão abaixo, mas recomendamos que se o problema persistir solicite ajuda ao seu TI. " ;
                Button5.Visible = true;
                WindowState = FormWindowState.Normal;
                return;
            }
            finally
            {
                // The finally block runs after either return, and Button5 is visible only if the
                // catch ran. So success enables Avançar, while failure keeps it disabled until a
                // retry succeeds.
                if (Button5.Visible != true)
                {
                    Label2.Text = "Clique em avançar para continuar!";
                    Button1.Enabled = true;
                }
                else
                {
                    Button1.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Alternative launcher: it requests elevation with the runas verb on Windows major version
        /// 6 or later. It uses shell execution with the system error dialog and ignores any start
        /// failure.
        /// </summary>
        public void carrega_mysql()
        {
            string xnomearq = "mysql-5.5.62-winx64.msi";
            Process xprocess = null;
            var _with3 = new ProcessStartInfo();
            _with3.FileName = Directory.GetParent(Application.ExecutablePath).FullName + @"\" + xnomearq;
            if (Environment.OSVersion.Version.Major >= 6)
            {
                _with3.Verb = "runas";
            }

            _with3.Arguments = "";
            _with3.WindowStyle = ProcessWindowStyle.Normal;
            _with3.ErrorDialog = true;
            _with3.UseShellExecute = true;

            try
            {
                xprocess = Process.Start(_with3);
                xprocess.WaitForExit();
                WindowState = FormWindowState.Normal;
                return;
            }
            catch (System.Exception)
            {
                return;
            }
            finally
            {
                // xprocess is still null when Start throws, so the check guards Dispose.
                if (xprocess is object)
                {
                    xprocess.Dispose();
                }
            }
        }
    }
}
