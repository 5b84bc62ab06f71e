/*
 * Lets the user run the database script on the MySQL server. On load it reads server, user,
 * password and database from the ini file beside the executable. A button click downloads the
 * script through UserDownload1 into the startup folder. When UserDownload1 reports completion, the
 * script is run against the server and Avançar is enabled. Progress and errors from the download
 * control and from this form are appended to txt_log by log.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Microsoft.VisualBasic;
using config_server.Properties;

namespace config_server
{
	// Step after Form3: downloads the database script and runs it on the server saved in sysmon.ini.
	public class Form4_download_sql : Form
	{
		/// <summary>
		/// Filled by carregar_ at load. Each one stays null when its marker line is missing from
		/// the ini file.
		/// </summary>
		public string strServidor;
		public string strUsuario;
		public string strSenha;
		public string strBanco;

		internal Label Label1;
		internal Label Label2;
		internal TextBox txt_log;
		internal Button bt_criar_banco;
		public config_server_UserDownload.UserDownload UserDownload1;
		internal Button Button1;
		internal Button Button2;
		internal Button Button3;

		public Form4_download_sql()
		{
			InitializeComponent();
			base.Load += Form4_download_sql_Load;
			UserDownload1.download_concluido += UserDownload1_download_concluido;
			UserDownload1.sattus_download += log;
			UserDownload1.Erro_download += UserDownload1_Erro_download;
		}

		private void Form4_download_sql_Load(object sender, EventArgs e)
		{
			// Versão shows the CLR version the assembly was built against (ImageRuntimeVersion,
			// such as v4.0.30319), not a product version.
			Text = Program.ApplicationName + " - " + string.Format("Versão {0}", GetType().Assembly.ImageRuntimeVersion);
			carregar_();
		}

		public void log(string linha)
		{
			txt_log.AppendText(linha + "\r\n");
			txt_log.ScrollToCaret();
		}

		/// <summary>
		/// The ini file holds a marker line followed by its value on the next line; for example
		/// "[SERVER]" then "localhost" sets strServidor to "localhost", and any other line is
		/// skipped. A missing or unreadable file is only logged.
		/// </summary>
		public void carregar_()
		{
			try
			{
				StreamReader streamReader = new StreamReader(Application.StartupPath + @"\sysmon.ini");
				while (streamReader.Peek() != -1)
				{
					switch (streamReader.ReadLine())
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
					}
				}
				streamReader.Close();
			}
			catch (Exception ex)
			{
				log("Carrega Arquivo INI> " + ex.Message);
			}
		}

		/// <summary>
		/// Hiding the button stops a second download from starting. The rest of the step continues
		/// in the three handlers wired in the constructor.
		/// </summary>
		private void bt_criar_banco_Click(object sender, EventArgs e)
		{
			bt_criar_banco.Visible = false;
			UserDownload1.Visible = true;
			UserDownload1.start("sysmon_db", Settings.Default.url_sql, Application.StartupPath + @"\sysmon_db.sql");
		}

		private void UserDownload1_download_concluido(string id_controle)
		{
			// The connection string names no database, so the script runs at server level and
			// strBanco is not used here.
			MySqlConnection mySqlConnection = new MySqlConnection("server=" + strServidor + ";user id=" + strUsuario
				+ ";Password=" + strSenha + ";persist security info=True;");
			try
			{
				log("Criando a base de dados no servidor (" + strServidor + ")... Aguarde!");
				mySqlConnection.Open();
				// MySqlScript runs the whole file as a sequence of statements over the one open
				// connection.
				new MySqlScript(mySqlConnection, File.ReadAllText(Application.StartupPath + @"\sysmon_db.sql")).Execute();
				log("Base de dados criada com sucesso!");
				// Avançar stays disabled until the script has run without an exception.
				Button1.Enabled = true;
			}
			catch (Exception ex)
			{
				log("Cria Base> " + ex.Message);
			}
			finally
			{
				mySqlConnection.Close();
			}
		}

		private void UserDownload1_Erro_download(string mensagem_)
		{
			MessageBox.Show(mensagem_, "Assitente de configuração do SYSMON", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			if (Interaction.MsgBox("Tem certeza que deseja cancelar o assistente de configuração do SYSMON?",
				MsgBoxStyle.Question | MsgBoxStyle.YesNo, "Assistente do SYSMON") == MsgBoxResult.Yes)
			{
				// Ends the process at once, whatever wizard forms are still open or hidden.
				Environment.Exit(0);
			}
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			// Going back creates a new Form3 and hides this one, so each visit starts from a fresh
			// form.
			Form3 form = new Form3();
			form.Show();
			Hide();
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			Form5 form = new Form5();
			form.Show();
			Hide();
		}

		private void InitializeComponent()
		{
			Label1 = new Label();
			Label2 = new Label();
			txt_log = new TextBox();
			bt_criar_banco = new Button();
			UserDownload1 = new config_server_UserDownload.UserDownload();
			Button1 = new Button();
			Button2 = new Button();
			Button3 = new Button();
			SuspendLayout();
			Label1.AutoSize = true;
			Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
			Label1.Location = new System.Drawing.Point(120, 36);
			Label1.Text = "Criando a Base de Dados:";
			Label2.Location = new System.Drawing.Point(121, 87);
			Label2.Size = new System.Drawing.Size(601, 40);
			Label2.Text = "O assistente irá baixar o script da base de dados e executá-lo no servidor MySql informado na etapa anterior.";
			bt_criar_banco.Location = new System.Drawing.Point(251, 140);
			bt_criar_banco.Size = new System.Drawing.Size(311, 36);
			bt_criar_banco.Text = "Baixar e Criar a Base de Dados";
			bt_criar_banco.Click += bt_criar_banco_Click;
			txt_log.BackColor = System.Drawing.SystemColors.Control;
			txt_log.BorderStyle = BorderStyle.None;
			txt_log.Location = new System.Drawing.Point(122, 190);
			txt_log.Multiline = true;
			txt_log.ScrollBars = ScrollBars.Vertical;
			txt_log.Size = new System.Drawing.Size(588, 120);
			UserDownload1.Location = new System.Drawing.Point(122, 320);
			UserDownload1.Size = new System.Drawing.Size(588, 50);
			UserDownload1.Visible = false;
			Button2.Location = new System.Drawing.Point(12, 387);
			Button2.Size = new System.Drawing.Size(75, 23);
			Button2.Text = "Cancelar";
			Button2.Click += Button2_Click;
			Button3.Location = new System.Drawing.Point(554, 387);
			Button3.Size = new System.Drawing.Size(75, 23);
			Button3.Text = "Voltar";
			Button3.Click += Button3_Click;
			Button1.Enabled = false;
			Button1.Location = new System.Drawing.Point(635, 387);
			Button1.Size = new System.Drawing.Size(75, 23);
			Button1.Text = "Avançar";
			Button1.Click += Button1_Click;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(734, 421);
			ControlBox = false;
			Controls.AddRange(new Control[] { Label1, Label2, bt_criar_banco, txt_log, UserDownload1, Button2, Button3, Button1 });
			FormBorderStyle = FormBorderStyle.FixedSingle;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
