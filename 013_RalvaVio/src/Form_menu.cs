/*
 * A modal dialog with four labelled text boxes and OK/Cancelar buttons. The caller can preset the
 * fields through the properties, show the dialog and read them back afterwards. The buttons'
 * DialogResult values close the dialog and report the choice.
 */
using System;
using System.Windows.Forms;

namespace RalvaVio
{
    /// <summary>
    /// The tray menu's manual event: account, partition, event code and zone, then OK or Cancelar.
    /// </summary>
    class Form_menu : Form
    {
        private TextBox txtConta = new TextBox();
        private TextBox txtArea = new TextBox();
        private TextBox txtEvento = new TextBox();
        private TextBox txtValidador = new TextBox();

        /// <summary>
        /// Each property reads and writes its text box directly, so values set before showing
        /// appear in the fields.
        /// </summary>
        public String Conta { get { return txtConta.Text; } set { txtConta.Text = value; } }
        public String Area { get { return txtArea.Text; } set { txtArea.Text = value; } }
        public String Evento { get { return txtEvento.Text; } set { txtEvento.Text = value; } }
        public String Validador { get { return txtValidador.Text; } set { txtValidador.Text = value; } }

        public Form_menu()
        {
            Text = "Evento Manual";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(240, 160);

            String[] rotulos = { "Conta:", "Partição:", "Evento:", "Zona:" };
            TextBox[] campos = { txtConta, txtArea, txtEvento, txtValidador };
            for (int i = 0; i < campos.Length; i++)
            {
                // Rows are 28 px apart, and each label sits 3 px below its text box; the fourth
                // row has its label at 97 and its text box at 94.
                Controls.Add(new Label() { Text = rotulos[i], Left = 10, Top = 13 + i * 28, Width = 70 });
                campos[i].SetBounds(85, 10 + i * 28, 140, 20);
                Controls.Add(campos[i]);
            }

            // DialogResult closes a modal form with that result. AcceptButton and CancelButton map
            // Enter and Esc to these two buttons.
            Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Left = 65, Top = 125, Width = 75 };
            Button cancelar = new Button() { Text = "Cancelar", DialogResult = DialogResult.Cancel, Left = 150, Top = 125, Width = 75 };
            Controls.Add(ok);
            Controls.Add(cancelar);
            AcceptButton = ok;
            CancelButton = cancelar;
        }
    }
}
