using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Ionic.Zip;
using ZipFile = Ionic.Zip.ZipFile;
using System.Threading.Tasks;
namespace config_server
{
    public partial class Form6 : System.Windows.Forms.Form
    {
		/// <summary>
		/// Used only for the runtime version shown in the title.
		/// </summary>
		System.Reflection.Assembly assembly = typeof(Form6).Assembly;

		/// <summary>
		/// Read from the ini file by carregar_ at load and substituted into both Web.config files.
		/// Any value still null when gravar_web_config* runs makes Replace delete its placeholder.
		/// </summary>
		public string strServidor; 
		public string strUsuario; 
		public string strSenha; 
		public string strBanco; 
		/// <summary>
		/// The whole text of the intranet and API Web.config. It is built up line by line by
		/// ler_web_config* and written back by gravar_web_config*.
		/// </summary>
		public string arquivo_web_config;
		public string arquivo_web_config_api;

		public Form6()
		{
			InitializeComponent();
            this.Load += Form6_Load;
			UserDownload1.download_concluido +=new config_server_UserDownload.UserDownload.UserDownload1_download_concluido(UserDownload1_download_concluido);
			UserDownload1.sattus_download+=new config_server_UserDownload.UserDownload.UserDownload1_sattus_download(UserDownload1_sattus_download);
			UserDownload1.Erro_download +=new config_server_UserDownload.UserDownload.UserDownload1_Erro_download(UserDownload1_Erro_download);
		}
	  
		void Form6_Load(object sender, System.EventArgs e)
		{
			this.Text = Program.ApplicationName + " - " + string.Format("Versão {0}", assembly.ImageRuntimeVersion);
			carregar_();
        }

		private void UserDownload1_sattus_download(string status_)
		{
			log(status_);
		}
		private void UserDownload1_download_concluido(string id_controle)
		{
			// The download writes next to the executable, so this check catches a completion that
			// left no file behind.
			if (File.Exists(System.IO.Directory.GetParent(Application.ExecutablePath).FullName + "\\www.zip"))
			{
				log("Descompactando e copiando arquivos da intranet... Aguarde!");
				// The download control is hidden before extraction, so only the progress bar shows
				// from here on.
				UserDownload1.Visible = false;
				Descompactar();
			}
			else
			{
				MessageBox.Show("Os arquivos compactados contendo a Intranet não foram encontrados, talvez seu usuário não tenha permissão para baixar ou salvar arquivos, solicite ajuda do seu responsável pelo TI ou técnico de confiança!", "Assistente de Configuração do TORTAREN", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}
		private void UserDownload1_Erro_download(string mensagem_)
		{
			MessageBox.Show(mensagem_, "Assitente de configuração do TORTAREN", MessageBoxButtons.OK, MessageBoxIcon.Hand);
		}

		/// <summary>
		/// The ini file holds a marker line followed by its value on the next line; other lines are
		/// skipped. A missing file only logs its message and leaves the four fields null.
		/// </summary>
		public void carregar_()
		{
			try
			{
				string path = System.Windows.Forms.Application.StartupPath + "\\tortaren.ini";			
				FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
				StreamReader streamReader = new StreamReader(fileStream);
				while(streamReader.Peek()!=-1)                   
				{
					string linha = streamReader.ReadLine();
					switch (linha)
					{                        
						case "[SERVER]":
						   strServidor = streamReader.ReadLine();
							break;
						case "[USERNAME]":
							strUsuario = streamReader.ReadLine();
							break;
						case "[PASSWORD]":
							strSenha = streamReader.ReadLine();
							break; 
						case "[DATABASE]":
							strBanco = streamReader.ReadLine();
							break;
						default:
							break;
					}
				}
			}
			catch (Exception ex)
			{
                log(ex.Message);
			}			
		}
		
		private void Descompactar()
		{
			string exep = Application.StartupPath;
			try
			{	
				using (ZipFile zip = ZipFile.Read(exep + "\\www.zip")) 
				{					
					// There is one progress step per entry: MyExtractProgress adds 1 after each
					// entry, so with 250 entries the bar runs from 0 to 250 and ends exactly at
					// Maximum.
					ProgressBar1.Maximum = zip.Entries.Count;
					ProgressBar1.Value = 0;
					ProgressBar1.Visible=true;
					zip.ExtractExistingFile = ExtractExistingFileAction.OverwriteSilently;                    
					zip.ExtractProgress += MyExtractProgress;
					foreach (ZipEntry e in zip) 
					{	
						// Extraction runs on the UI thread, and DoEvents lets the log and progress
						// bar repaint between entries. It also lets other clicks be handled
						// meanwhile.
						Application.DoEvents(); 															
						// Existing files are overwritten. ler_web_config and ler_web_config_api
						// look for www\Web.config and API\Web.config under this same folder.
						e.Extract(System.IO.Directory.GetParent(Application.ExecutablePath).FullName, ExtractExistingFileAction.OverwriteSilently);						
					}					
				}
				log("Arquivos da Intranet e API extraídos na pasta do sistema, " + System.IO.Directory.GetParent(Application.ExecutablePath).FullName);
				PictureBox4.Visible=false;					
				Button1.Enabled = true;
				ProgressBar1.Visible =false;
				// Configurando intra								
				Task task = new Task(() => { ler_web_config(); });
				task.RunSynchronously();
				task.Wait();
				// Pauses the UI for one second between the intranet and API configuration.
				System.Threading.Thread.Sleep(1000);

				// COnfigurando API
				Task task1 = new Task(() => { ler_web_config_api(); });
				task1.RunSynchronously();
				task1.Wait();

			}
			catch (Exception ex)
			{
				 log(ex.Message);
			}
		}

        /// <summary>
        /// Logs each entry name before it is extracted and advances the bar after it.
        /// EntryBytesWritten arrives repeatedly while an entry is written and is ignored.
        /// </summary>
        public void MyExtractProgress(object sender, ExtractProgressEventArgs e)
        {
            switch (e.EventType)
            {
                case ZipProgressEventType.Extracting_BeforeExtractEntry:
					log("Archivo: " + e.CurrentEntry.FileName);
					break;

				case (ZipProgressEventType.Extracting_AfterExtractEntry):
					ProgressBar1.Value +=1;
					break;

                case (ZipProgressEventType.Extracting_EntryBytesWritten):
                    break;
            }
        }

        /// <summary>
        /// Starts the installer package from the executable's folder and blocks until it exits.
        /// local records a failure, so the finally writes the "continue" text only when
        /// Process.Start succeeded. Both paths replace the whole log text instead of appending to
        /// it.
        /// </summary>
        public void Carrega_instalacao_ajax()
		{
			bool local = false;
			ProcessStartInfo procStartupInfo = new ProcessStartInfo(System.IO.Directory.GetParent(Application.ExecutablePath).FullName + "\\ASPAJAXExtSetup.msi");         
			procStartupInfo.WindowStyle = ProcessWindowStyle.Normal;
			try
			{
				Process proc = Process.Start(procStartupInfo);
				proc.WaitForExit();
				
			}
			catch (Exception ex)
			{
				MessageBox.Show("Um erro interrompeu a instalação do componente ASPAJAX" + Environment.NewLine + ex.Message + Environment.NewLine + "Verifique se seu usuário tem permissão para instalar softwares, em caso de duvida, solicite ajuda ao seu responsável pelo TI.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                txt_log.Text = "Um erro interrompeu a instalação, você pode tentar novamente clicando no botão abaixo, mas recomendamos que se o problema persistir solicite ajuda ao seu TI. ";
				local = true;
			}
			finally
			{
				if (local == false)
				{
					txt_log.Text = "Clique em continuar para avançar!";
				}
			}
		}

		private void proc_Exited(object sender, EventArgs e)
		{
			try
			{
				log(e.ToString());
			}
			catch (Exception ex)
			{
				log("PROC EXITED " + ex.Message);
			}
		}
		private void proc_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			try
			{
				log(e.Data.ToString());
			}
			catch (Exception ex)
			{
				log("proc_ErrorDataReceived " + ex.Message);
			}
		}
		/// <summary>
		/// When the output stream closes, e.Data is null and ToString throws, so the catch writes
		/// the finished message.
		/// </summary>
		private void proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			try
			{ 
				    log(e.Data.ToString());
			}
			catch
			{
				log("Processo Finalizado....."); 
			}	
		}
		/// <summary>
		/// Each line is appended with Environment.NewLine, so the rewritten file gets CRLF endings
		/// and a trailing newline. A missing file is only logged, and nothing is then rewritten or
		/// registered.
		/// </summary>
		public void ler_web_config()
		{
			string fileName;
			string searchPath;
			StreamReader texto;			
			fileName = "Web.config";
			searchPath = System.IO.Directory.GetParent(Application.ExecutablePath).FullName;
			string caminho = searchPath + "\\www\\" + fileName;
			if ((File.Exists(caminho)))
			{
				texto = new StreamReader(caminho);
				while (texto.EndOfStream == false)
				{
					arquivo_web_config = arquivo_web_config + texto.ReadLine() + Environment.NewLine;
				}
				texto.Close();
				log("Analisando arquivo web.config!");
				gravar_web_config();
			}
			else
			{
				log("Arquivo web.config, não encontrado!");
			}
		}

		public void gravar_web_config()
		{
			try
			{
				string fileName;
				string searchPath;
				fileName = "Web.config";
				searchPath = System.IO.Directory.GetParent(Application.ExecutablePath).FullName;
				string caminho = searchPath + "\\www\\" + fileName;
				// Every occurrence of each placeholder is replaced; string.Replace with a null
				// value removes the placeholder instead.
				arquivo_web_config = arquivo_web_config.Replace("[host_servidor]", strServidor);
				arquivo_web_config = arquivo_web_config.Replace("[usuario_servidor]", strUsuario);
				arquivo_web_config = arquivo_web_config.Replace("[senha_servidor]", strSenha);
				arquivo_web_config = arquivo_web_config.Replace("[base_servidor]", strBanco);
				// StreamWriter overwrites the existing file with the substituted text.
				StreamWriter texto = new StreamWriter(caminho);
				texto.Write(arquivo_web_config);
				texto.Close();
				log("Web.Config, alterado com sucesso!");
				// Registration runs only after the write succeeded; a write exception skips it.
				carrega_admin();
			}
			catch (Exception ex)
			{
				log("-Erro Grava WebConfig: " + ex.Message);
			}
		}

		public void carrega_admin()
		{
			string caminho;
			// The registration tool is taken from a fixed path under Program Files. If it is
			// absent, Process.Start throws and the error is logged.
			caminho = Microsoft.VisualBasic.FileIO.SpecialDirectories.ProgramFiles + "\\UltiDev\\Web Server\\UWS.RegApp.exe";
			Process cmd_admin = null;
			ProcessStartInfo proc = new ProcessStartInfo();
			proc.FileName = caminho;
			// On Windows 6.0 and later, the "runas" verb asks for elevation, which takes effect
			// only because UseShellExecute is true below. Declining the prompt throws and is
			// logged.
			if (Environment.OSVersion.Version.Major >= 6)
			{
				proc.Verb = "runas";
			}
			proc.Arguments = "/r " +
			@"""/AppID:{BFEA5241-1EAF-47C2-9E5B-ADE7AC9CE089}"" " +
			@"""/Folder:" + System.IO.Directory.GetParent(Application.ExecutablePath).FullName + "\\www" + @""" " +
			@"""/AppName:TORTAREN"" " +
			@"""/ASPNETVERSION:2"" " +
			@"""/VDir:/"" " +
			@"""/EndPoints:http://*:" + txt_porta_http.Text.Replace("\"", "") + "/\"";
			proc.WindowStyle = ProcessWindowStyle.Normal;
			proc.ErrorDialog = true;
			proc.UseShellExecute = true;
			try
			{
				cmd_admin = Process.Start(proc);
				// Blocks the UI thread until the tool exits. The success message follows any exit,
				// whatever the exit code.
				cmd_admin.WaitForExit();
				log("Intranet Instalada e Registrada com sucesso!");
			}
			catch (Exception ex)
			{
				log("-Erro Inicia Registro UltilDev: " + ex.Message);
			}
			finally
			{
				if (cmd_admin != null)
				{
					cmd_admin.Dispose();
				}
			}
		}
		// pPara a API
		public void ler_web_config_api()
		{
			string fileName;
			string searchPath;
			StreamReader texto;
			fileName = "Web.config";
			searchPath = System.IO.Directory.GetParent(Application.ExecutablePath).FullName;
			string caminho = searchPath + "\\API\\" + fileName;
			if ((File.Exists(caminho)))
			{
				texto = new StreamReader(caminho);
				while (texto.EndOfStream == false)
				{
					arquivo_web_config_api = arquivo_web_config_api + texto.ReadLine() + Environment.NewLine;
				}
				texto.Close();
				log("Analisando arquivo web.config API!");
				gravar_web_config_api();
			}
			else
			{
				log("Arquivo web.config API, não encontrado!");
			}
		}
		public void gravar_web_config_api()
		{
			try
			{
				string fileName;
				string searchPath;
				fileName = "Web.config";
				searchPath = System.IO.Directory.GetParent(Application.ExecutablePath).FullName;
				string caminho = searchPath + "\\API\\" + fileName;
				arquivo_web_config_api = arquivo_web_config_api.Replace("[host_servidor]", strServidor);
				arquivo_web_config_api = arquivo_web_config_api.Replace("[usuario_servidor]", strUsuario);
				arquivo_web_config_api = arquivo_web_config_api.Replace("[senha_servidor]", strSenha);
				arquivo_web_config_api = arquivo_web_config_api.Replace("[base_servidor]", strBanco);
				StreamWriter texto = new StreamWriter(caminho);
				texto.Write(arquivo_web_config_api);
				texto.Close();
				log("Web.Config API, alterado com sucesso!");
				carrega_admin_api();
			}
			catch (Exception ex)
			{
				log("-Erro Grava WebConfig API: " + ex.Message);
			}
		}
		/// <summary>
		/// Same steps as carrega_admin, but for the API folder, with its own AppID, ASP.NET version
		/// 4 and the port from TextBox_porta_api.
		/// </summary>
		public void carrega_admin_api()
		{
			string caminho;
			caminho = Microsoft.VisualBasic.FileIO.SpecialDirectories.ProgramFiles + "\\UltiDev\\Web Server\\UWS.RegApp.exe";
			Process cmd_admin = null;
			ProcessStartInfo proc = new ProcessStartInfo();
			proc.FileName = caminho;
			if (Environment.OSVersion.Version.Major >= 6)
			{
				proc.Verb = "runas";
			}
			proc.Arguments = "/r " +
			@"""/AppID:{9000B55F-4CAB-4292-8C90-81D3D162BB18}"" " +
			@"""/Folder:" + System.IO.Directory.GetParent(Application.ExecutablePath).FullName + @"\API" + @""" " +
			@"""/AppName:API"" " +
			@"""/VDir:/"" " +
			@"""/ASPNETVERSION:4"" " +
			@"""/EndPoints:http://*:" + TextBox_porta_api.Text.Replace("\"", "") + "/\"";
			proc.WindowStyle = ProcessWindowStyle.Normal;
			proc.ErrorDialog = true;
			proc.UseShellExecute = true;
			try
			{
				cmd_admin = Process.Start(proc);
				cmd_admin.WaitForExit();
				log("API Instalada e Registrada com sucesso!");
			}
			catch (Exception ex)
			{
				log("-Erro Inicia Registro UltilDev: " + ex.Message);
			}
			finally
			{
				if (cmd_admin != null)
				{
					cmd_admin.Dispose();
				}
			}
		}
		public void copia_diretorio()
		{
			File.Copy(System.Windows.Forms.Application.StartupPath + "", @"C:\inetpub\wwwroot");
		}

		public void cria_diretorio()
		{
			try
			{
				// CreateDirectory does nothing when the folder already exists; any other failure
				// is only logged.
				System.IO.Directory.CreateDirectory(@"C:\inetpub\wwwroot");
			}
			catch (Exception ex)
			{
				log(ex.Message);
			}
		}
		/// <summary>
		/// Returns true only when the folder exists, and logs either outcome.
		/// </summary>
		public bool teste_diretorio()
		{
			if (Microsoft.VisualBasic.FileIO.FileSystem.DirectoryExists(@"C:\inetpub\wwwroot"))
			{
				log("Diretorio destino localizado com sucesso....");
				return true;
			}
			else
			{
				log(@"Diretorio > C:\inetpub\wwwroot, não encontrado, isso pode indicar que o IIS não esta instalado neste computador!");
				return false;
			}
		}
		public bool teste_arquivo()
		{
			if (Microsoft.VisualBasic.FileIO.FileSystem.DirectoryExists(@"wwwroot.zip"))
			{ return true; }
			else
			{ return false; }
		}
		public void log(string linha)
		{
			txt_log.AppendText(linha + Environment.NewLine);
			txt_log.ScrollToCaret();
		}

		/// <summary>
		/// Hiding the button keeps a second run from starting while this one is in progress.
		/// </summary>
		private void bt_configura_intra_Click(object sender, System.EventArgs e)
		{
			log("Iniciando configuração da Intranet...");
			PictureBox4.Visible = true;
			bt_configura_intra.Visible = false;			
			// The installer runs first and blocks until it exits, whether or not it succeeded.
			Carrega_instalacao_ajax();
			if (File.Exists(System.IO.Directory.GetParent(System.Windows.Forms.Application.ExecutablePath).FullName + "\\www.zip"))
			{
				// Yes downloads a fresh copy over the existing zip, and extraction then follows
				// from UserDownload1_download_concluido. No extracts the zip already present.
				DialogResult op = MessageBox.Show("Baixar a versão mais recente disponível?", "Assistente do TORTAREN", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (op == DialogResult.Yes)
				{
					UserDownload1.Visible=true;
					UserDownload1.start("www", Properties.Settings.Default.url_intranet, System.IO.Directory.GetParent(System.Windows.Forms.Application.ExecutablePath).FullName + "\\www.zip");
				}
				else if (op == DialogResult.No)
				{
					log("Descompactando e copiando arquivos da intranet... Aguarde!");
					Descompactar();
                }

            }
            else
            {
                UserDownload1.Visible = true;
                UserDownload1.start("www", Properties.Settings.Default.url_intranet, System.IO.Directory.GetParent(System.Windows.Forms.Application.ExecutablePath).FullName + "\\www.zip");
            }
		}

		private void Button2_Click(object sender, System.EventArgs e)
		{
			if ((Microsoft.VisualBasic.Interaction.MsgBox("Tem certeza que deseja cancelar o assistente de configuração do TORTAREN?", Microsoft.VisualBasic.MsgBoxStyle.YesNo | Microsoft.VisualBasic.MsgBoxStyle.Question, "Assistente do TORTAREN") == Microsoft.VisualBasic.MsgBoxResult.Yes))
			{
				System.Environment.Exit(0);
			}
		}
		private void Button3_Click(object sender, System.EventArgs e)
		{
			Form5 frm = new Form5();
			frm.Show();
			this.Hide();
		}

        private void Button1_Click(object sender, System.EventArgs e)
        {
			Form7 frm = new Form7();
			// The port must be set before Show, because Form7 reads it in its Load handler.
			frm.porta_http = txt_porta_http.Text;
			frm.Show();
			this.Hide();
		} 
    }
}
