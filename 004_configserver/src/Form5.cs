/*
 * A confirmation step with no logic of its own. Avançar opens a new Form6, Voltar opens a new
 * Form3, and each hides this form, while Cancelar ends the whole process after a yes/no prompt.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace config_server
{
	// Step before Form6: the database is ready, the intranet comes next.
	public class Form5 : Form
	{
		internal Label Label1;
		internal Label Label2;
		internal Button Button1;
		internal Button Button2;
		internal Button Button3;

		public Form5()
		{
			InitializeComponent();
			base.Load += Form5_Load;
		}

		private void Form5_Load(object sender, EventArgs e)
		{
			Text = Program.ApplicationName + " - " + string.Format("Versão {0}", GetType().Assembly.ImageRuntimeVersion);
		}

		private void Button2_Click(object sender, EventArgs e)
		{
			if (Interaction.MsgBox("Tem certeza que deseja cancelar o assistente de configuração do SYSMON?",
				MsgBoxStyle.Question | MsgBoxStyle.YesNo, "Assistente do SYSMON") == MsgBoxResult.Yes)
			{
				// Environment.Exit ends the process even though earlier wizard forms are only
				// hidden.
				Environment.Exit(0);
			}
		}

		private void Button3_Click(object sender, EventArgs e)
		{
			Form3 form = new Form3();
			form.Show();
			Hide();
		}

		private void Button1_Click(object sender, EventArgs e)
		{
			Form6 form = new Form6();
			form.Show();
			Hide();
		}

		private void InitializeComponent()
		{
			Label1 = new Label();
			Label2 = new Label();
			Button1 = new Button();
			Button2 = new Button();
			Button3 = new Button();
			SuspendLayout();
			Label1.AutoSize = true;
			Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
			Label1.Location = new System.Drawing.Point(120, 36);
			Label1.Text = "Base de Dados configurada";
			Label2.Location = new System.Drawing.Point(121, 87);
			Label2.Size = new System.Drawing.Size(601, 60);
			Label2.Text = "O servidor de dados está pronto. Clique em Avançar para instalar e configurar a Intranet e a API.";
			Button2.Location = new System.Drawing.Point(12, 387);
			Button2.Size = new System.Drawing.Size(75, 23);
			Button2.Text = "Cancelar";
			Button2.Click += Button2_Click;
			Button3.Location = new System.Drawing.Point(554, 387);
			Button3.Size = new System.Drawing.Size(75, 23);
			Button3.Text = "Voltar";
			Button3.Click += Button3_Click;
			Button1.Location = new System.Drawing.Point(635, 387);
			Button1.Size = new System.Drawing.Size(75, 23);
			Button1.Text = "Avançar";
			Button1.Click += Button1_Click;
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(734, 421);
			ControlBox = false;
			Controls.AddRange(new Control[] { Label1, Label2, Button2, Button3, Button1 });
			FormBorderStyle = FormBorderStyle.FixedSingle;
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
