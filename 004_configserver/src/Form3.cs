/*
 * A wizard step that collects the MySQL server, database, user and password, tests them, and saves
 * them to an INI file beside the executable. On load, carregar_ fills the text boxes from
 * sysmon.ini. The connection test first opens a server-only connection and enables the next step
 * if it succeeds. It then calls testa_se_existe_banco, which retries with the database name and,
 * if that opens, runs configura_mysql and shows the skip button. Whatever the outcome, salvar
 * rewrites sysmon.ini and copies it to tortaren.ini.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Microsoft.VisualBasic;
using config_server.Properties;

namespace config_server
{
	public class Form3 : Form
	{
		public string strServidor;

		public string strUsuario;
		public string strSenha;
		public string strBanco;
		private IContainer components = null;

		internal PictureBox PictureBox1;

		internal Label Label1;

		internal PictureBox PictureBox2;

		private ErrorProvider errorProvider1;

		internal TextBox txt_usuario;

		internal TextBox txt_servidor;

		internal TextBox txt_base_dados;

		internal Label Label4;

		internal Label Label3;

		internal Label Label2;

		internal Label Label5;

		internal Label Label6;

		internal Button Button6;

		internal TextBox txt_senha;

		internal Label Label7;

		internal Label Label9;

		internal Button Button5;

		internal Button Button4;

		internal PictureBox PictureBox3;

		internal Button Button2;

		internal Button Button1;

		internal Button Button3;

		private PictureBox pictureBox4;

		internal TextBox txt_log;

		private Assembly executingAssembly = Assembly.GetExecutingAssembly();

		public Form3()
		{
			InitializeComponent();
			base.Load += Form3_Load;
		}

		private void Form3_Load(object sender, EventArgs e)
		{
			Text = Program.ApplicationName + " - " + string.Format("Versão {0}", executingAssembly.ImageRuntimeVersion);
			carregar_();
		}

		public void log(string linha)
		{
			// Each entry ends with CRLF so the multiline box shows one message per line, and
			// scrolling keeps the newest one in view.
			txt_log.AppendText(linha + "\r\n");
			txt_log.ScrollToCaret();
		}

		private void Button6_Click(object sender, EventArgs e)
		{
			txt_servidor.Text = GetIP4Address();
		}

		private void Button4_Click(object sender, EventArgs e)
		{
			pictureBox4.Visible = true;
			// This string has no database part, so it tests only the server address and
			// credentials; the database is checked separately in testa_se_existe_banco.
			string connectionString = "server=" + txt_servidor.Text + ";user id=" + txt_usuario.Text 
				+ ";Password=" + txt_senha.Text + ";persist security info=True;";
			Settings.Default.Save();
			log("Tentando conectar (" + txt_servidor.Text + ")...");
			MySqlConnection mySqlConnection = new MySqlConnection(connectionString);
			try
			{
				mySqlConnection.Open();
				if (mySqlConnection.State == ConnectionState.Open)
				{
					log("Conectado com sucesso!");
					Button1.Enabled = true;
					base.AcceptButton = Button1;
					Button1.Focus();
				}
				// This is reached only when Open did not throw, so the database check never runs
				// against an unreachable server.
				testa_se_existe_banco();
			}
			catch (MySqlException ex)
			{
				log("Revise os dados digitados ou se o servidor está ON-LINE, não foi possível estabelecer uma conexão!");
				// The server's error number may arrive wrapped in an inner MySqlException; 1045 is
				// MySQL's access-denied code, which is reported as an invalid user or password.
				int number = (ex.InnerException as MySqlException)?.Number ?? ex.Number;
				if (number == 1045)
				{
					log("Usuário ou senha inválidos!");
				}
				log(ex.Message);
				// Disabling Avançar keeps the wizard from moving on after a failed test.
				Button1.Enabled = false;
			}
			finally
			{
				mySqlConnection.Close();
				// Saving in finally writes whatever was typed to the INI files, whether the test
				// passed or failed.
				salvar();
			}
		}

		private void Button5_Click(object sender, EventArgs e)
		{
			Form5 form = new Form5();
			form.Show();
			// The form is hidden, not closed, so it stays alive while the next form is shown.
			Hide();
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			// Answering No leaves the wizard open on this step.
			if (Interaction.MsgBox((object)"Tem certeza que deseja cancelar o assistente de configuração do SYSMON?",
				MsgBoxStyle.Question | MsgBoxStyle.YesNo, (object)"Assistente do SYSMON") == MsgBoxResult.Yes)
			{
				// Force close Application
				Environment.Exit( 0 );
			}
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			Form2 form = new Form2();
			form.Show();
			Hide();
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			Form4_download_sql form = new Form4_download_sql();
			form.Show();
			Hide();
		}

		public void testa_se_existe_banco()
		{
			string connectionString = "server=" + txt_servidor.Text + ";user id=" + txt_usuario.Text
				+ ";Password=" + txt_senha.Text + ";persist security info=True;database=" + txt_base_dados.Text + "";
			MySqlConnection mySqlConnection = new MySqlConnection();
			MySqlCommand mySqlCommand = new MySqlCommand();
			mySqlConnection.ConnectionString = connectionString;
			try
			{
				mySqlConnection.Open();
				mySqlCommand.Connection = mySqlConnection;
				Button5.Visible = true;
				Button5.Focus();
				Task task = new Task(delegate
				{
					configura_mysql();
				});
				task.Start();
				// Wait blocks the caller until configura_mysql has finished.
				task.Wait();
			}
			catch (MySqlException ex)
			{
				Button5.Visible = false;
				log("Testa Base> " + ex.Message);
			}
			finally
			{
				mySqlConnection.Close();
			}
		}

		public void salvar()
		{
			try
			{
				StreamWriter streamWriter = new StreamWriter(Application.StartupPath + @"\sysmon.ini");
				streamWriter.WriteLine("[SERVER]");
				streamWriter.WriteLine(txt_servidor.Text);
				streamWriter.WriteLine("[DATABASE]");
				streamWriter.WriteLine(txt_base_dados.Text);
				streamWriter.WriteLine("[USERNAME]");
				streamWriter.WriteLine(txt_usuario.Text);
				streamWriter.WriteLine("[PASSWORD]");
				streamWriter.WriteLine(txt_senha.Text);
				streamWriter.Close();
				// Passing true overwrites any existing tortaren.ini.
				File.Copy(Application.StartupPath + @"\sysmon.ini", Application.StartupPath + @"\tortaren.ini", true);
				log("Arquivo INI configurado com sucesso!");
			}
			catch (Exception ex)
			{
				log("Salvar Arquivo INI> " + ex.Message);
			}
		}

		public void carregar_()
		{
			try
			{
				FileStream stream = new FileStream(Application.StartupPath + @"\sysmon.ini", FileMode.Open, FileAccess.Read);
				StreamReader streamReader = new StreamReader(stream);
				// Each recognised header takes the following line as its value, so section order
				// doesn't matter and unknown lines are skipped. If a header is the last line,
				// ReadLine returns null and the box becomes empty.
				while (streamReader.Peek() != -1)
				{
					string linha = streamReader.ReadLine() ?? "";
					switch (linha)
					{
					case "[SERVER]":
						txt_servidor.Text = streamReader.ReadLine();
						break;
					case "[USERNAME]":
						txt_usuario.Text = streamReader.ReadLine();
						break;
					case "[PASSWORD]":
						txt_senha.Text = streamReader.ReadLine();
						break;
					case "[DATABASE]":
						txt_base_dados.Text = streamReader.ReadLine();
						break;
					}
				}
				streamReader.Close();
				stream.Close();
			}
			catch (Exception ex)
			{
				log("Carrega Arquivo INI> " + ex.Message);
			}
		}

		public void ler()
		{
			try
			{
				// This relative path is resolved against the current working directory, not
				// StartupPath. Each line overwrites txt_servidor, so the last line of the file
				// wins.
				StreamReader streamReader = new StreamReader("sysmon.ini");
				for (string text = streamReader.ReadLine(); text != null; text = streamReader.ReadLine())
				{
					txt_servidor.Text = text;
				}
				streamReader.Close();
			}
			catch (Exception ex)
			{
				Interaction.MsgBox((object)ex.Message, MsgBoxStyle.OkOnly, (object)null);
			}
		}

		public void configura_mysql()
		{
			MySqlConnection mySqlConnection = new MySqlConnection();
			mySqlConnection.ConnectionString = "server=" + txt_servidor.Text + ";user id=" + txt_usuario.Text 
				+ ";Password=" + txt_senha.Text + ";persist security info=True;";
			MySqlCommand mySqlCommand = new MySqlCommand();
			try
			{
				mySqlConnection.Open();
				mySqlCommand.Connection = mySqlConnection;
				// SET session changes wait_timeout to 3 seconds for this connection only.
				mySqlCommand.CommandText = "SET session wait_timeout=3;";
				mySqlCommand.ExecuteNonQuery();
				log("MySQL Server Configurado...");
			}
			catch (MySqlException ex)
			{
				log("Configura MySQL> " + ex.Message);
			}
			finally
			{
				mySqlConnection.Close();
			}
		}

		public static string GetIP4Address()
		{
			// The first IPv4 address, in the order DNS returns them, is used; if the host has only
			// IPv6 addresses, the loopback address is returned.
			IPAddress[] hostAddresses = Dns.GetHostAddresses(Dns.GetHostName());
			foreach (IPAddress result in hostAddresses)
			{
				if (result.AddressFamily == AddressFamily.InterNetwork)
				{
					return result.ToString();
				}
			}
			return "127.0.0.1";
		}

		protected override void Dispose(bool disposing)
		{
			// components holds errorProvider1, so disposing it releases the provider with the
			// form.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
			Label1 = new Label();
			errorProvider1 = new ErrorProvider(components);
			Button4 = new Button();
			Label6 = new Label();
			Label5 = new Label();
			Label2 = new Label();
			Label3 = new Label();
			Label4 = new Label();
			txt_base_dados = new TextBox();
			txt_servidor = new TextBox();
			txt_usuario = new TextBox();
			txt_senha = new TextBox();
			Button6 = new Button();
			Label9 = new Label();
			Label7 = new Label();
			Button5 = new Button();
			Button2 = new Button();
			Button1 = new Button();
			Button3 = new Button();
			PictureBox3 = new PictureBox();
			PictureBox2 = new PictureBox();
			PictureBox1 = new PictureBox();
			pictureBox4 = new PictureBox();
			txt_log = new TextBox();
			((ISupportInitialize)errorProvider1).BeginInit();
			((ISupportInitialize)PictureBox3).BeginInit();
			((ISupportInitialize)PictureBox2).BeginInit();
			((ISupportInitialize)PictureBox1).BeginInit();
			((ISupportInitialize)pictureBox4).BeginInit();
			SuspendLayout();
			Label1.AutoSize = true;
			Label1.Font = new Font("Microsoft Sans Serif", 14f);
			Label1.Location = new System.Drawing.Point(120, 36);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(244, 24);
			Label1.TabIndex = 72;
			Label1.Text = "Configuração MySql Server:";
			errorProvider1.ContainerControl = this;
			errorProvider1.SetIconAlignment(Button4, ErrorIconAlignment.MiddleLeft);
			Button4.Image = Resources.server;
			Button4.ImageAlign = ContentAlignment.MiddleLeft;
			Button4.Location = new System.Drawing.Point(397, 192);
			Button4.Name = "Button4";
			Button4.Size = new System.Drawing.Size(144, 46);
			Button4.TabIndex = 87;
			Button4.Text = "Testar Conexão";
			Button4.TextAlign = ContentAlignment.MiddleRight;
			Button4.UseVisualStyleBackColor = true;
			Button4.Click += new EventHandler(Button4_Click);
			Label6.Location = new System.Drawing.Point(151, 90);
			Label6.Name = "Label6";
			Label6.Size = new System.Drawing.Size(514, 33);
			Label6.TabIndex = 73;
			Label6.Text = "Informe os dados de acesso ao servidor do banco de dados (usuário e senha, que você informou durante a instalação do MySql).";
			Label5.AutoSize = true;
			Label5.Location = new System.Drawing.Point(128, 143);
			Label5.Name = "Label5";
			Label5.Size = new System.Drawing.Size(49, 13);
			Label5.TabIndex = 77;
			Label5.Text = "Servidor:";
			Label2.AutoSize = true;
			Label2.Location = new System.Drawing.Point(128, 169);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(83, 13);
			Label2.TabIndex = 79;
			Label2.Text = "Base de Dados:";
			Label3.AutoSize = true;
			Label3.Location = new System.Drawing.Point(128, 195);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(46, 13);
			Label3.TabIndex = 81;
			Label3.Text = "Usuário:";
			Label4.AutoSize = true;
			Label4.Location = new System.Drawing.Point(128, 221);
			Label4.Name = "Label4";
			Label4.Size = new System.Drawing.Size(41, 13);
			Label4.TabIndex = 83;
			Label4.Text = "Senha:";
			txt_base_dados.Location = new System.Drawing.Point(220, 166);
			txt_base_dados.Name = "txt_base_dados";
			txt_base_dados.Size = new System.Drawing.Size(168, 20);
			txt_base_dados.TabIndex = 78;
			txt_base_dados.Text = "sysmon_db";
			txt_servidor.Location = new System.Drawing.Point(220, 140);
			txt_servidor.Name = "txt_servidor";
			txt_servidor.Size = new System.Drawing.Size(168, 20);
			txt_servidor.TabIndex = 76;
			txt_servidor.Text = "127.0.0.1";
			txt_usuario.Location = new System.Drawing.Point(220, 192);
			txt_usuario.Name = "txt_usuario";
			txt_usuario.Size = new System.Drawing.Size(168, 20);
			txt_usuario.TabIndex = 80;
			txt_usuario.Text = "root";
			txt_senha.Location = new System.Drawing.Point(220, 218);
			txt_senha.Name = "txt_senha";
			txt_senha.PasswordChar = '#';
			txt_senha.Size = new System.Drawing.Size(168, 20);
			txt_senha.TabIndex = 82;
			txt_senha.Text = "sysmon";
			Button6.Location = new System.Drawing.Point(397, 140);
			Button6.Name = "Button6";
			Button6.Size = new System.Drawing.Size(75, 20);
			Button6.TabIndex = 93;
			Button6.Text = "Detectar IP";
			Button6.UseVisualStyleBackColor = true;
			Button6.Click += new EventHandler(Button6_Click);
			Label9.AutoSize = true;
			Label9.Location = new System.Drawing.Point(474, 144);
			Label9.Name = "Label9";
			Label9.Size = new System.Drawing.Size(233, 13);
			Label9.TabIndex = 85;
			Label9.Text = "*Caminho ou endereço de IP do servidor MySql.";
			Label7.AutoSize = true;
			Label7.Location = new System.Drawing.Point(399, 169);
			Label7.Name = "Label7";
			Label7.Size = new System.Drawing.Size(267, 13);
			Label7.TabIndex = 84;
			Label7.Text = "*Não recomendamos alterar o nome da base de dados.";
			Button5.Location = new System.Drawing.Point(554, 347);
			Button5.Name = "Button5";
			Button5.Size = new System.Drawing.Size(156, 23);
			Button5.TabIndex = 92;
			Button5.Text = "Pular próxima etapa";
			Button5.UseVisualStyleBackColor = true;
			Button5.Visible = false;
			Button5.Click += new EventHandler(Button5_Click);
			Button2.DialogResult = DialogResult.Cancel;
			Button2.Location = new System.Drawing.Point(12, 387);
			Button2.Name = "Button2";
			Button2.Size = new System.Drawing.Size(75, 23);
			Button2.TabIndex = 89;
			Button2.Text = "Cancelar";
			Button2.UseVisualStyleBackColor = true;
			Button2.Click += new EventHandler(Button2_Click);
			Button1.Enabled = false;
			Button1.Location = new System.Drawing.Point(635, 387);
			Button1.Name = "Button1";
			Button1.Size = new System.Drawing.Size(75, 23);
			Button1.TabIndex = 88;
			Button1.Text = "Avançar";
			Button1.UseVisualStyleBackColor = true;
			Button1.Click += new EventHandler(Button1_Click);
			Button3.Location = new System.Drawing.Point(554, 387);
			Button3.Name = "Button3";
			Button3.Size = new System.Drawing.Size(75, 23);
			Button3.TabIndex = 90;
			Button3.Text = "Voltar";
			Button3.UseVisualStyleBackColor = true;
			Button3.Click += new EventHandler(Button3_Click);
			PictureBox3.Image = Resources.barra_azul;
			PictureBox3.Location = new System.Drawing.Point(12, 376);
			PictureBox3.Name = "PictureBox3";
			PictureBox3.Size = new System.Drawing.Size(710, 5);
			PictureBox3.TabIndex = 94;
			PictureBox3.TabStop = false;
			PictureBox2.Image = Resources.barra_azul;
			PictureBox2.Location = new System.Drawing.Point(122, 63);
			PictureBox2.Name = "PictureBox2";
			PictureBox2.Size = new System.Drawing.Size(600, 5);
			PictureBox2.TabIndex = 73;
			PictureBox2.TabStop = false;
			PictureBox1.Image = Resources.arte_sombra_128;
			PictureBox1.Location = new System.Drawing.Point(12, 12);
			PictureBox1.Name = "PictureBox1";
			PictureBox1.Size = new System.Drawing.Size(102, 128);
			PictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
			PictureBox1.TabIndex = 0;
			PictureBox1.TabStop = false;
			pictureBox4.Image = Resources.server_infrastructure;
			pictureBox4.Location = new System.Drawing.Point(12, 262);
			pictureBox4.Name = "pictureBox4";
			pictureBox4.Size = new System.Drawing.Size(119, 102);
			pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
			pictureBox4.TabIndex = 95;
			pictureBox4.TabStop = false;
			pictureBox4.Visible = false;
			txt_log.BackColor = System.Drawing.SystemColors.Control;
			txt_log.BorderStyle = BorderStyle.None;
			txt_log.Location = new System.Drawing.Point(137, 263);
			txt_log.Multiline = true;
			txt_log.Name = "txt_log";
			txt_log.ScrollBars = ScrollBars.Both;
			txt_log.Size = new System.Drawing.Size(573, 107);
			txt_log.TabIndex = 96;
			AutoScaleDimensions = new SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(734, 421);
			ControlBox = false;
			Controls.Add(pictureBox4);
			Controls.Add(Button3);
			Controls.Add(Button1);
			Controls.Add(Button2);
			Controls.Add(PictureBox3);
			Controls.Add(Button5);
			Controls.Add(Button4);
			Controls.Add(Label7);
			Controls.Add(Label9);
			Controls.Add(Button6);
			Controls.Add(txt_senha);
			Controls.Add(txt_usuario);
			Controls.Add(txt_servidor);
			Controls.Add(txt_base_dados);
			Controls.Add(Label4);
			Controls.Add(Label3);
			Controls.Add(Label2);
			Controls.Add(Label5);
			Controls.Add(Label6);
			Controls.Add(PictureBox2);
			Controls.Add(Label1);
			Controls.Add(PictureBox1);
			Controls.Add(txt_log);
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
			Name = "Form3";
			StartPosition = FormStartPosition.CenterScreen;
			Text = "Form3";
			((ISupportInitialize)errorProvider1).EndInit();
			((ISupportInitialize)PictureBox3).EndInit();
			((ISupportInitialize)PictureBox2).EndInit();
			((ISupportInitialize)PictureBox1).EndInit();
			((ISupportInitialize)pictureBox4).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
