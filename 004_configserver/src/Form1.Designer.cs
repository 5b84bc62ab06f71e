namespace config_server
{
    public partial class Form1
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

        private global::System.ComponentModel.IContainer components;
        internal global::System.Windows.Forms.PictureBox PictureBox1;
        internal global::System.Windows.Forms.Label Label1;
        internal global::System.Windows.Forms.PictureBox PictureBox2;
        internal global::System.Windows.Forms.Label Label2;
        internal global::System.Windows.Forms.RichTextBox RichTextBox1;
        internal global::System.Windows.Forms.Label Label3;
        internal global::System.Windows.Forms.CheckBox CheckBox1;
        internal global::System.Windows.Forms.PictureBox PictureBox3;
        internal global::System.Windows.Forms.Button Button1;
        internal global::System.Windows.Forms.Button Button2;

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(Form1));
            PictureBox1 = new global::System.Windows.Forms.PictureBox();
            Label1 = new global::System.Windows.Forms.Label();
            PictureBox2 = new global::System.Windows.Forms.PictureBox();
            Label2 = new global::System.Windows.Forms.Label();
            RichTextBox1 = new global::System.Windows.Forms.RichTextBox();
            Label3 = new global::System.Windows.Forms.Label();
            CheckBox1 = new global::System.Windows.Forms.CheckBox();
            PictureBox3 = new global::System.Windows.Forms.PictureBox();
            Button1 = new global::System.Windows.Forms.Button();
            Button2 = new global::System.Windows.Forms.Button();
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
            Label1.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 12f, global::System.Drawing.FontStyle.Bold);
            Label1.Location = new global::System.Drawing.Point(120, 32);
            Label1.Name = "Label1";
            Label1.Size = new global::System.Drawing.Size(97, 20);
            Label1.TabIndex = 28;
            Label1.Text = "Bem vindo!";
            PictureBox2.Image = global::config_server.Properties.Resources.barra_azul;
            PictureBox2.Location = new global::System.Drawing.Point(122, 65);
            PictureBox2.Name = "PictureBox2";
            PictureBox2.Size = new global::System.Drawing.Size(600, 5);
            PictureBox2.TabIndex = 29;
            PictureBox2.TabStop = false;
            Label2.Location = new global::System.Drawing.Point(121, 83);
            Label2.Name = "Label2";
            Label2.Size = new global::System.Drawing.Size(570, 31);
            Label2.TabIndex = 40;
            Label2.Text = "Este é o assistente de configuração do Servidor do SYSMON, que irá guiar você na configuração e inicialização do servidor.";
            RichTextBox1.AutoWordSelection = true;
            RichTextBox1.BackColor = global::System.Drawing.Color.White;
            RichTextBox1.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
            RichTextBox1.Location = new global::System.Drawing.Point(124, 117);
            RichTextBox1.Name = "RichTextBox1";
            RichTextBox1.ReadOnly = true;
            RichTextBox1.ShowSelectionMargin = true;
            RichTextBox1.Size = new global::System.Drawing.Size(587, 171);
            RichTextBox1.TabIndex = 46;
            RichTextBox1.Text = resources.GetString("RichTextBox1.Text");
            Label3.Location = new global::System.Drawing.Point(121, 300);
            Label3.Name = "Label3";
            Label3.Size = new global::System.Drawing.Size(570, 36);
            Label3.TabIndex = 39;
            Label3.Text = resources.GetString("Label3.Text");
            CheckBox1.AutoSize = true;
            CheckBox1.Location = new global::System.Drawing.Point(124, 343);
            CheckBox1.Name = "CheckBox1";
            CheckBox1.Size = new global::System.Drawing.Size(142, 17);
            CheckBox1.TabIndex = 38;
            CheckBox1.Text = "Estou ciente e concordo";
            CheckBox1.UseVisualStyleBackColor = true;
            CheckBox1.CheckedChanged += CheckBox1_CheckedChanged;
            PictureBox3.Image = global::config_server.Properties.Resources.barra_azul;
            PictureBox3.Location = new global::System.Drawing.Point(12, 378);
            PictureBox3.Name = "PictureBox3";
            PictureBox3.Size = new global::System.Drawing.Size(710, 5);
            PictureBox3.TabIndex = 47;
            PictureBox3.TabStop = false;
            Button1.Enabled = false;
            Button1.Location = new global::System.Drawing.Point(616, 389);
            Button1.Name = "Button1";
            Button1.Size = new global::System.Drawing.Size(75, 23);
            Button1.TabIndex = 44;
            Button1.Text = "Continuar";
            Button1.UseVisualStyleBackColor = true;
            Button1.Click += Button1_Click;
            Button2.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            Button2.Location = new global::System.Drawing.Point(535, 389);
            Button2.Name = "Button2";
            Button2.Size = new global::System.Drawing.Size(75, 23);
            Button2.TabIndex = 45;
            Button2.Text = "Cancelar";
            Button2.UseVisualStyleBackColor = true;
            Button2.Click += Button2_Click;
            AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(734, 421);
            ControlBox = false;
            Controls.Add(Button2);
            Controls.Add(Button1);
            Controls.Add(PictureBox3);
            Controls.Add(CheckBox1);
            Controls.Add(Label3);
            Controls.Add(RichTextBox1);
            Controls.Add(Label2);
            Controls.Add(PictureBox2);
            Controls.Add(Label1);
            Controls.Add(PictureBox1);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "Form1";
            StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Form1";
            Load += Form1_Load;
            ((global::System.ComponentModel.ISupportInitialize)PictureBox1).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox2).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)PictureBox3).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
