using System.Drawing;
using System.Windows.Forms;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Ventana de espera que se muestra mientras corre un proceso largo.
    /// </summary>
    public class WaitForm : Form
    {
        public Label lblTitle;

        public WaitForm()
        {
            lblTitle = new Label
            {
                Text = "Procesando, por favor espere...",
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter
            };
            Controls.Add(lblTitle);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            // With no control box the user cannot close this window, so the code that shows it
            // must close it. TopMost keeps it above other windows.
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            Size = new Size(320, 120);
        }
    }
}
