/*
 * The closing screen: it shows the intranet address built from this machine's IPv4 address and the
 * port handed over by Form6, and its only button exits the application.
 */
using System;
using System.Windows.Forms;

namespace config_server
{
	// Last step: shows where the intranet answers and closes the wizard.
	public class Form7 : Form
	{
		public string porta_http;

		internal Label Label1;
		internal Label Label2;
		internal Button Button1;

		public Form7()
		{
			InitializeComponent();
			base.Load += Form7_Load;
		}

		private void Form7_Load(object sender, EventArgs e)
		{
			Text = Program.ApplicationName + " - " + string.Format("Versão {0}", GetType().Assembly.ImageRuntimeVersion);
			Label2.Text = "A Intranet do SYSMON está disponível em: http://" + Form3.GetIP4Address() + ":" + porta_http + "/";
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void InitializeComponent()
		{
			Label1 = new Label();
			Label2 = new Label();
			Button1 = new Button();
			SuspendLayout();
			Label1.AutoSize = true;
			Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
			Label1.Location = new System.Drawing.Point(120, 36);
			Label1.Text = "Configuração concluída!";
			Label2.Location = new System.Drawing.Point(121, 87);
			Label2.Size = new System.Drawing.Size(601, 60);
			Button1.Location = new System.Drawing.Point(635, 387);
			Button1.Size = new System.Drawing.Size(75, 23);
			Button1.Text = "Concluir";
			Button1.Click += Button1_Click;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(734, 421);
			ControlBox = false;
			Controls.AddRange(new Control[] { Label1, Label2, Button1 });
			FormBorderStyle = FormBorderStyle.FixedSingle;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
