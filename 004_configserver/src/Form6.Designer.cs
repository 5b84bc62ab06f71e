using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.VisualBasic;
using IO = System.IO;

namespace config_server
{
	[Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class Form6 : System.Windows.Forms.Form
	{

		//Form overrides dispose to clean up the component list.
		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer

		private System.ComponentModel.IContainer components;
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(Form6));
			Label1 = new System.Windows.Forms.Label();
			Label2 = new System.Windows.Forms.Label();
			Label3 = new System.Windows.Forms.Label();
			Label6 = new System.Windows.Forms.Label();
			txt_porta_http = new System.Windows.Forms.TextBox();
			TextBox_porta_api = new System.Windows.Forms.TextBox();
			Label4 = new System.Windows.Forms.Label();
			Label5 = new System.Windows.Forms.Label();
			Panel1 = new System.Windows.Forms.Panel();
			ProgressBar1 = new System.Windows.Forms.ProgressBar();
			UserDownload1 = new config_server_UserDownload.UserDownload();
			bt_configura_intra = new System.Windows.Forms.Button();
			txt_log = new System.Windows.Forms.TextBox();
			Button1 = new System.Windows.Forms.Button();
			Button2 = new System.Windows.Forms.Button();
			Button3 = new System.Windows.Forms.Button();
			PictureBox3 = new System.Windows.Forms.PictureBox();
			PictureBox4 = new System.Windows.Forms.PictureBox();
			PictureBox2 = new System.Windows.Forms.PictureBox();
			PictureBox1 = new System.Windows.Forms.PictureBox();
			Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)PictureBox3).BeginInit();
			((System.ComponentModel.ISupportInitialize)PictureBox4).BeginInit();
			((System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
			((System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
			this.SuspendLayout();
			//
			//Label1
			//
			Label1.AutoSize = true;
			Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14f);
			Label1.Location = new System.Drawing.Point(120, 16);
			Label1.Name = "Label1";
			Label1.Size = new System.Drawing.Size(292, 24);
			Label1.TabIndex = 76;
			Label1.Text = "Instalar e Configurar Intranet e API";
			//
			//Label2
			//
			Label2.Location = new System.Drawing.Point(121, 51);
			Label2.Name = "Label2";
			Label2.Size = new System.Drawing.Size(601, 110);
			Label2.TabIndex = 77;
			Label2.Text = resources.GetString("Label2.Text");
			//
			//Label3
			//
			Label3.AutoSize = true;
			Label3.Location = new System.Drawing.Point(121, 155);
			Label3.Name = "Label3";
			Label3.Size = new System.Drawing.Size(67, 13);
			Label3.TabIndex = 85;
			Label3.Text = "Porta HTTP:";
			//
			//Label6
			//
			Label6.AutoSize = true;
			Label6.Location = new System.Drawing.Point(121, 180);
			Label6.Name = "Label6";
			Label6.Size = new System.Drawing.Size(55, 13);
			Label6.TabIndex = 88;
			Label6.Text = "Porta API:";
			//
			//txt_porta_http
			//
			txt_porta_http.Location = new System.Drawing.Point(194, 152);
			txt_porta_http.Name = "txt_porta_http";
			txt_porta_http.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			txt_porta_http.Size = new System.Drawing.Size(56, 20);
			txt_porta_http.TabIndex = 86;
			txt_porta_http.Text = "80";
			//
			//TextBox_porta_api
			//
			TextBox_porta_api.Location = new System.Drawing.Point(194, 177);
			TextBox_porta_api.Name = "TextBox_porta_api";
			TextBox_porta_api.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			TextBox_porta_api.Size = new System.Drawing.Size(56, 20);
			TextBox_porta_api.TabIndex = 89;
			TextBox_porta_api.Text = "3001";
			//
			//Label4
			//
			Label4.AutoSize = true;
			Label4.Location = new System.Drawing.Point(256, 155);
			Label4.Name = "Label4";
			Label4.Size = new System.Drawing.Size(306, 13);
			Label4.TabIndex = 87;
			Label4.Text = "Esta será a porta usada pelo servidor para o acesso a Intranet. ";
			//
			//Label5
			//
			Label5.AutoSize = true;
			Label5.Location = new System.Drawing.Point(256, 180);
			Label5.Name = "Label5";
			Label5.Size = new System.Drawing.Size(395, 13);
			Label5.TabIndex = 90;
			Label5.Text = "Esta é a porta de acesso aos dados, recomendamos que matenha a porta padrão.";
			//
			//Panel1
			//
			Panel1.Controls.Add(ProgressBar1);
			Panel1.Controls.Add(UserDownload1);
			Panel1.Controls.Add(bt_configura_intra);
			Panel1.Controls.Add(txt_log);
			Panel1.Location = new System.Drawing.Point(124, 203);
			Panel1.Name = "Panel1";
			Panel1.Size = new System.Drawing.Size(601, 167);
			Panel1.TabIndex = 84;
			//
			//ProgressBar1
			//
			ProgressBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			ProgressBar1.Location = new System.Drawing.Point(0, 94);
			ProgressBar1.Name = "ProgressBar1";
			ProgressBar1.Size = new System.Drawing.Size(601, 23);
			ProgressBar1.TabIndex = 3;
			ProgressBar1.Visible = false;
			//
			//UserDownload1
			//
			UserDownload1.Dock = System.Windows.Forms.DockStyle.Bottom;
			UserDownload1.Location = new System.Drawing.Point(0, 117);
			UserDownload1.Name = "UserDownload1";
			UserDownload1.Size = new System.Drawing.Size(601, 50);
			UserDownload1.TabIndex = 1;
			UserDownload1.Visible = false;
			//
			//bt_configura_intra
			//
			bt_configura_intra.Image = config_server.Properties.Resources.refresh_arrow_1546;
			bt_configura_intra.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			bt_configura_intra.Location = new System.Drawing.Point(132, 20);
			bt_configura_intra.Name = "bt_configura_intra";
			bt_configura_intra.Size = new System.Drawing.Size(311, 68);
			bt_configura_intra.TabIndex = 78;
			bt_configura_intra.Text = "Baixar e Configurar Intranet e a API";
			bt_configura_intra.UseVisualStyleBackColor = true;
			bt_configura_intra.Click += new System.EventHandler(bt_configura_intra_Click);
			//
			//txt_log
			//
			txt_log.BackColor = System.Drawing.SystemColors.Control;
			txt_log.BorderStyle = System.Windows.Forms.BorderStyle.None;
			txt_log.Location = new System.Drawing.Point(0, 0);
			txt_log.Multiline = true;
			txt_log.Name = "txt_log";
			txt_log.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			txt_log.Size = new System.Drawing.Size(601, 94);
			txt_log.TabIndex = 4;
			//
			//Button1
			//
			Button1.Enabled = false;
			Button1.Location = new System.Drawing.Point(635, 387);
			Button1.Name = "Button1";
			Button1.Size = new System.Drawing.Size(75, 23);
			Button1.TabIndex = 80;
			Button1.Text = "Avançar";
			Button1.UseVisualStyleBackColor = true;
			Button1.Click += new System.EventHandler(Button1_Click);
			//
			//Button2
			//
			Button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			Button2.Location = new System.Drawing.Point(12, 387);
			Button2.Name = "Button2";
			Button2.Size = new System.Drawing.Size(75, 23);
			Button2.TabIndex = 81;
			Button2.Text = "Cancelar";
			Button2.UseVisualStyleBackColor = true;
			Button2.Click += new System.EventHandler(Button2_Click);
			//
			//Button3
			//
			Button3.Location = new System.Drawing.Point(554, 387);
			Button3.Name = "Button3";
			Button3.Size = new System.Drawing.Size(75, 23);
			Button3.TabIndex = 82;
			Button3.Text = "Voltar";
			Button3.UseVisualStyleBackColor = true;
			Button3.Click += new System.EventHandler(Button3_Click);
			//
			//PictureBox3
			//
			PictureBox3.Image = config_server.Properties.Resources.barra_azul;
			PictureBox3.Location = new System.Drawing.Point(12, 376);
			PictureBox3.Name = "PictureBox3";
			PictureBox3.Size = new System.Drawing.Size(710, 5);
			PictureBox3.TabIndex = 92;
			PictureBox3.TabStop = false;
			//
			//PictureBox4
			//
			PictureBox4.Image = config_server.Properties.Resources._06_Simplified_Integration;
			PictureBox4.Location = new System.Drawing.Point(12, 265);
			PictureBox4.Name = "PictureBox4";
			PictureBox4.Size = new System.Drawing.Size(105, 105);
			PictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			PictureBox4.TabIndex = 91;
			PictureBox4.TabStop = false;
			PictureBox4.Visible = false;
			//
			//PictureBox2
			//
			PictureBox2.Image = config_server.Properties.Resources.barra_azul;
			PictureBox2.Location = new System.Drawing.Point(122, 43);
			PictureBox2.Name = "PictureBox2";
			PictureBox2.Size = new System.Drawing.Size(600, 5);
			PictureBox2.TabIndex = 77;
			PictureBox2.TabStop = false;
			//
			//PictureBox1
			//
			PictureBox1.Image = config_server.Properties.Resources.arte_sombra_128;
			PictureBox1.Location = new System.Drawing.Point(12, 12);
			PictureBox1.Name = "PictureBox1";
			PictureBox1.Size = new System.Drawing.Size(102, 128);
			PictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			PictureBox1.TabIndex = 0;
			PictureBox1.TabStop = false;
			//
			//Form6
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(734, 421);
			this.ControlBox = false;
			this.Controls.Add(Button3);
			this.Controls.Add(Button2);
			this.Controls.Add(Button1);
			this.Controls.Add(PictureBox3);
			this.Controls.Add(PictureBox4);
			this.Controls.Add(Label5);
			this.Controls.Add(TextBox_porta_api);
			this.Controls.Add(Label6);
			this.Controls.Add(Panel1);
			this.Controls.Add(Label4);
			this.Controls.Add(txt_porta_http);
			this.Controls.Add(Label3);
			this.Controls.Add(Label2);
			this.Controls.Add(PictureBox2);
			this.Controls.Add(Label1);
			this.Controls.Add(PictureBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)resources.GetObject("$this.Icon"));
			this.Name = "Form6";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Form6";
			Panel1.ResumeLayout(false);
			Panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)PictureBox3).EndInit();
			((System.ComponentModel.ISupportInitialize)PictureBox4).EndInit();
			((System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
			((System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        internal PictureBox PictureBox1;
        internal Label Label1;
        internal PictureBox PictureBox2;
        internal Label Label2;
        internal Label Label3;
        internal Label Label6;
        internal TextBox txt_porta_http;
        internal TextBox TextBox_porta_api;
        internal Label Label4;
        internal Label Label5;
        internal Panel Panel1;
        internal TextBox txt_log;
        public config_server_UserDownload.UserDownload UserDownload1;
        internal System.Windows.Forms.Button bt_configura_intra;
        internal PictureBox PictureBox4;
        internal PictureBox PictureBox3;
        internal System.Windows.Forms.Button Button1;
        internal System.Windows.Forms.Button Button3;
        internal System.Windows.Forms.Button Button2;
        internal ProgressBar ProgressBar1;
     
    }

}
