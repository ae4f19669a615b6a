using System.Windows.Forms;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Mensajes al usuario: el modal de siempre, o uno que no bloquea y se cierra solo.
    /// </summary>
    public static class MessageBoxP
    {
        public enum Icons
        {
            Information,
            Warning,
            Error
        }

        public enum Buttons
        {
            OK,
            OKCancel,
            YesNo
        }

        public static DialogResult Show(string message, string title)
        {
            return MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Con noBloquear el mensaje no detiene al programa y se cierra solo tras closeAfterMs
        /// milisegundos; si no, es modal.
        /// </summary>
        public static DialogResult Show(string message, string title, Icons icon, Buttons buttons, MessageBoxDefaultButton defaultButton, int closeAfterMs, bool noBloquear)
        {
            MessageBoxIcon boxIcon = icon == Icons.Error ? MessageBoxIcon.Error : icon == Icons.Warning ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            if (noBloquear)
            {
                var box = new NonBlockingMessageBox(message, title, boxIcon);
                box.ShowNonBlocking();
                var timer = new Timer { Interval = closeAfterMs };
                timer.Tick += (s, e) =>
                {
                    timer.Stop();
                    timer.Dispose();
                    if (!box.IsDisposed)
                    {
                        box.Close();
                    }
                };
                timer.Start();
                return DialogResult.OK;
            }
            MessageBoxButtons boxButtons = buttons == Buttons.YesNo ? MessageBoxButtons.YesNo : buttons == Buttons.OKCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.OK;
            return MessageBox.Show(message, title, boxButtons, boxIcon, defaultButton);
        }
    }
}
