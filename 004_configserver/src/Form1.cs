/*
 * Welcome page of the setup wizard. Continue stays disabled until the agreement box is ticked, and
 * clicking it opens Form2 and hides this form. Cancel asks for confirmation and then ends the
 * process.
 */
namespace config_server
{
    public partial class Form1 : global::System.Windows.Forms.Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Form1_Load reads this assembly's ImageRuntimeVersion for the title, so the "Versão"
        /// shown is the runtime version recorded in the assembly.
        /// </summary>
        private System.Reflection.Assembly a = typeof(Form1).Assembly;
        public void Form1_Load(object sender, System.EventArgs e)
        {
            this.Text = Program.ApplicationName + " - " + string.Format("Versão {0}", a.ImageRuntimeVersion);
        }

        /// <summary>
        /// Continue is enabled exactly while the box is checked, so unticking the box disables it
        /// again.
        /// </summary>
        private void CheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            if (CheckBox1.Checked)
            {
                Button1.Enabled = true;
            }
            else
            {
                Button1.Enabled = false;
            }
        }

        private void Button2_Click(object sender, System.EventArgs e)
        {
            if (Microsoft.VisualBasic.Interaction.MsgBox("Tem certeza que deseja cancelar o assistente de configuração do SYSMON?", (Microsoft.VisualBasic.MsgBoxStyle)((long)Microsoft.VisualBasic.MsgBoxStyle.YesNo + (long)Microsoft.VisualBasic.MsgBoxStyle.Question), "Assistente do SYSMON") == Microsoft.VisualBasic.MsgBoxResult.Yes)
            {
                // Exit ends the whole process, including hidden forms from other wizard pages, not
                // just this window.
                global::System.Environment.Exit(0);
            }
        }

        private void Button1_Click(object sender, System.EventArgs e)
        {
            var _with1 = new Form2();
            _with1.Show();
            this.Hide();
        }
    }
}
