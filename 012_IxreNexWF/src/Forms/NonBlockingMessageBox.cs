using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Diálogo de mensaje modeless, sin sonido y sin bloquear otras ventanas.
    /// Uso: new NonBlockingMessageBox("Texto", "Título").ShowNonBlocking();
    /// Opcional con icono: new NonBlockingMessageBox("Texto", "Título", MessageBoxIcon.Information).ShowNonBlocking();
    /// </summary>
    public class NonBlockingMessageBox : Form
    {
        public NonBlockingMessageBox(string message, string title, MessageBoxIcon iconType = MessageBoxIcon.Asterisk)
        {
            InitializeComponent();

            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            TopMost = true; // asegura visibilidad si otra app se superpone; no bloquea tus otras ventanas
            Padding = new Padding(10);

            // Opcional: añadir icono sencillo
            var pb = new PictureBox
            {
                Size = new Size(32, 32),
                Location = new Point(12, 12)
            };
            // Asterisk has the same value as Information, Hand and Stop match Error, and
            // Exclamation matches Warning, so those aliases take the matching cases. Question and
            // None get the application icon.
            switch (iconType)
            {
                case MessageBoxIcon.Error: pb.Image = SystemIcons.Error.ToBitmap(); break;
                case MessageBoxIcon.Warning: pb.Image = SystemIcons.Warning.ToBitmap(); break;
                case MessageBoxIcon.Information: pb.Image = SystemIcons.Information.ToBitmap(); break;
                default: pb.Image = SystemIcons.Application.ToBitmap(); break;
            }

            var label = new Label
            {
                Text = message,
                AutoSize = true,
                MaximumSize = new Size(360, 0),
                Location = new Point(54, 16),
                TextAlign = ContentAlignment.TopLeft
            };

            var btn = new Button
            {
                Text = "Aceptar",
                AutoSize = true,
                Padding = new Padding(6),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right,
                DialogResult = DialogResult.OK // cierra al pulsar, pero NO bloquea otras ventanas
            };
            // DialogResult closes the form only under ShowDialog; shown modelessly, this handler
            // is what closes it.
            btn.Click += (s, e) => { Close(); };

            Controls.Add(pb);
            Controls.Add(label);
            // The final size depends on the label's preferred size, which is known only once its
            // text and MaximumSize are set. For example, a 360-pixel-wide label gives 44 + 12 +
            // 360 + 20 = 436 wide, and short text falls back to the 320 minimum. A 40-pixel-tall
            // label gives max(100, 100) = 100 high.
            Controls.Add(btn);

            // Ajusta tamaño al contenido
            ClientSize = new Size(Math.Max(pb.Right + 12 + label.PreferredWidth + 20, 320),
                                  Math.Max(label.PreferredHeight + 60, 100));
            // The button is placed only after ClientSize is final, so it sits centred 12 pixels
            // above the bottom edge of the computed size.
            btn.Location = new Point((ClientSize.Width - btn.Width) / 2, ClientSize.Height - btn.Height - 12);
        }

        /// <summary>Muestra el mensaje de forma modeless (sin bloquear tus demás ventanas).</summary>
        /// <param name="owner">Opcional: si pasas tu ventana principal como owner, el diálogo se mantendrá sobre ella.</param>
        public void ShowNonBlocking(Form owner = null)
        {
            try
            {
                if (owner != null)
                    Show(owner); // con owner: sobre la app, pero sin ser modal
                else
                    Show();      // modeless puro
            }
            catch (Exception)
            {
                // Any exception from Show is swallowed; the form is closed only if it already
                // became visible.
                if (Visible) Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(400, 150);
            this.Text = "NonBlockingMessageBox";
        }

        private void oi(object s, EventArgs e)
        {
            Close();
        }
    }
}
