using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace config_server
{
    public partial class Form2
    {
        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        private IContainer components;
        internal PictureBox PictureBox1;
        internal Label Label1;
        internal PictureBox PictureBox2;
        internal Label Label6;
        internal RadioButton RadioButton1;
        internal RadioButton RadioButton2;
        internal Button Button4;
        internal System.Windows.Forms.LinkLabel LinkLabel1;
        internal System.Windows.Forms.Label Label2;
        public config_server_UserDownload.UserDownload UserDownload1;
        internal System.Windows.Forms.Button Button5;
        internal System.Windows.Forms.PictureBox PictureBox3;
        internal System.Windows.Forms.Button Button2;
        private System.Windows.Forms.Button Button3;
        internal System.Windows.Forms.Button Button1;

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Form2));
            PictureBox1 = new global::System.Windows.Forms.PictureBox();
            Label1 = new global::System.Windows.Forms.Label();
            PictureBox2 = new global::System.Windows.Forms.PictureBox();
            Label6 = new global::System.Windows.Forms.Label();
            RadioButton1 = new global::System.Windows.Forms.RadioButton();
            RadioButton2 = new global::System.Windows.Forms.RadioButton();
            Button4 = new global::System.Windows.Forms.Button();
            LinkLabel1 = new global::System.Windows.Forms.LinkLabel();
            Label2 = new global::System.Windows.Forms.Label();
            UserDownload1 = new global::config_server_UserDownload.UserDownload();
            Button5 = new global::System.Windows.Forms.Button();
            PictureBox3 = new global::System.Windows.Forms.PictureBox();
            Button2 = new global::System.Windows.Forms.Button();
            Button1 = new global::System.Windows.Forms.Button();
            Button3 = new global::System.Windows.Forms.Button();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox1).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox2).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox3).BeginInit();
            SuspendLayout();
            PictureBox1.Image = global::config_server.Properties.Resources.arte_sombra_128;
            PictureBox1.Location = new global::System.Drawing.Point(12, 12);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new global::System.Drawing.Size(102, 128);
            PictureBox1.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            PictureBox1.TabIndex = 0;
            PictureBox1.TabStop = false;
            Label1.AutoSize = true;
            Label1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 14f);
            Label1.Location = new global::System.Drawing.Point(120, 36);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(217, 24);
            Label1.TabIndex = 94;
            Label1.Text = "Instalando MySql Server:";
            PictureBox2.Image = global::config_server.Properties.Resources.barra_azul;
            PictureBox2.Location = new global::System.Drawing.Point(122, 63);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new global::System.Drawing.Size(600, 5);
            PictureBox2.TabIndex = 95;
            PictureBox2.TabStop = false;
            Label6.Location = new global::System.Drawing.Point(121, 87);
            Label6.Name = "Label6";
            Label6.Size = new global::System.Drawing.Size(601, 71);
            Label6.TabIndex = 95;
            Label6.Text = resources.GetString("Label6.Text");
            RadioButton1.AutoSize = true;
            RadioButton1.Location = new global::System.Drawing.Point(122, 145);
            RadioButton1.Name = "RadioButton1";
            RadioButton1.Size = new global::System.Drawing.Size(267, 17);
            RadioButton1.TabIndex = 113;
            RadioButton1.TabStop = true;
            RadioButton1.Text = "Usar um servidor já instalado (usuários avançados).";
            RadioButton1.UseVisualStyleBackColor = true;
            RadioButton1.CheckedChanged += RadioButton1_CheckedChanged;
            RadioButton2.AutoSize = true;
            RadioButton2.Location = new global::System.Drawing.Point(122, 168);
            RadioButton2.Name = "RadioButton2";
            RadioButton2.Size = new global::System.Drawing.Size(321, 17);
            RadioButton2.TabIndex = 114;
            RadioButton2.TabStop = true;
            RadioButton2.Text = "Baixar e configurar um novo servidor de dados (recomendado).";
            RadioButton2.UseVisualStyleBackColor = true;
            RadioButton2.CheckedChanged += RadioButton2_CheckedChanged;
            Button4.Location = new global::System.Drawing.Point(251, 201);
            Button4.Name = "Button4";
            Button4.Size = new global::System.Drawing.Size(311, 36);
            Button4.TabIndex = 116;
            Button4.Text = "Iniciar Download do MySql Server";
            Button4.UseVisualStyleBackColor = true;
            Button4.Visible = false;
            Button4.Click += Button4_Click;
            LinkLabel1.AutoSize = true;
            LinkLabel1.LinkArea = new global::System.Windows.Forms.LinkArea(0, 39);
            LinkLabel1.Location = new global::System.Drawing.Point(313, 244);
            LinkLabel1.Name = "LinkLabel1";
            LinkLabel1.Size = new global::System.Drawing.Size(201, 13);
            LinkLabel1.TabIndex = 117;
            LinkLabel1.TabStop = true;
            LinkLabel1.Text = "https://www.oracle.com/legal/terms.html";
            LinkLabel1.Visible = false;
            Label2.Location = new global::System.Drawing.Point(121, 267);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(584, 50);
            Label2.TabIndex = 115;
            Label2.Text = "Aguarde em quanto o assistente faz o download do MySql Server, a instalação será iniciada automaticamente.";
            Label2.Visible = false;
            UserDownload1.Location = new global::System.Drawing.Point(122, 320);
            UserDownload1.Name = "UserDownload1";
            UserDownload1.Size = new global::System.Drawing.Size(581, 50);
            UserDownload1.TabIndex = 0;
            UserDownload1.Visible = false;
            Button5.Location = new global::System.Drawing.Point(249, 320);
            Button5.Name = "Button5";
            Button5.Size = new global::System.Drawing.Size(313, 41);
            Button5.TabIndex = 118;
            Button5.Text = "Tentar instalar novamente o MySql Server";
            Button5.UseVisualStyleBackColor = true;
            Button5.Visible = false;
            Button5.Click += Button5_Click;
            PictureBox3.Image = global::config_server.Properties.Resources.barra_azul;
            PictureBox3.Location = new global::System.Drawing.Point(12, 376);
            PictureBox3.Name = "PictureBox3";
            PictureBox3.Size = new global::System.Drawing.Size(710, 5);
            PictureBox3.TabIndex = 119;
            PictureBox3.TabStop = false;
            Button2.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            Button2.Location = new global::System.Drawing.Point(12, 387);
            Button2.Name = "Button2";
            Button2.Size = new global::System.Drawing.Size(75, 23);
            Button2.TabIndex = 111;
            Button2.Text = "Cancelar";
            Button2.UseVisualStyleBackColor = true;
            Button2.Click += Button2_Click;
            Button1.Enabled = false;
            Button1.Location = new global::System.Drawing.Point(635, 387);
            Button1.Name = "Button1";
            Button1.Size = new global::System.Drawing.Size(75, 23);
            Button1.TabIndex = 110;
            Button1.Text = "Avançar";
            Button1.UseVisualStyleBackColor = true;
            Button1.Click += Button1_Click;
            Button3.Location = new global::System.Drawing.Point(554, 387);
            Button3.Name = "Button3";
            Button3.Size = new global::System.Drawing.Size(75, 23);
            Button3.TabIndex = 112;
            Button3.Text = "Voltar";
            Button3.UseVisualStyleBackColor = true;
            Button3.Click += Button3_Click;
            AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(734, 421);
            ControlBox = false;
            Controls.Add(Button3);
            Controls.Add(Button1);
            Controls.Add(Button2);
            Controls.Add(PictureBox3);
            Controls.Add(Button5);
            Controls.Add(UserDownload1);
            Controls.Add(Label2);
            Controls.Add(LinkLabel1);
            Controls.Add(Button4);
            Controls.Add(RadioButton2);
            Controls.Add(RadioButton1);
            Controls.Add(Label6);
            Controls.Add(PictureBox2);
            Controls.Add(Label1);
            Controls.Add(PictureBox1);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "Form2";
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Form2";
            ((global::System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
