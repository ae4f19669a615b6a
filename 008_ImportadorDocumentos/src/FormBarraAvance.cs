/*
 * Progress dialog updated from a worker thread. The setters marshal onto the form's thread through
 * Invoke, which waits until the change is applied, while the getters read the controls directly.
 * The Detener button only raises the vPausa flag for other code to read.
 */
using System;
using System.Windows.Forms;

namespace Importador_Documentos
{
    public partial class FormBarraAvance : Form
    {
        /// <summary>
        /// Set by the Detener click, which also disables the button; nothing in this form clears
        /// it.
        /// </summary>
        internal bool vPausa;
        public FormBarraAvance()
        {
            InitializeComponent();
        }

        public int ValorProcentaje
        {
            get { return progressBarProceso.Value; }
            set { this.Invoke((MethodInvoker)delegate () { progressBarProceso.Value = value; }); }
        }
        public string TextoProcesoActual
        {
            get { return label_ProcesoActual.Text; }
            set { this.Invoke((MethodInvoker)delegate () { label_ProcesoActual.Text = value; }); }
        }

        public int PasoAvance
        {
            set { this.Invoke((MethodInvoker)delegate () { progressBarProceso.Step = value; }); }
        }
        public int Minimo
        {
            get { return progressBarProceso.Minimum; }
            set { this.Invoke((MethodInvoker)delegate () { progressBarProceso.Minimum = value; }); }
        }
        public int Maximo
        {
            get { return progressBarProceso.Maximum; }
            set { this.Invoke((MethodInvoker)delegate () { progressBarProceso.Maximum = value; }); }
        }

        public void Avanza()
        {
            // Unlike the setters, this calls PerformStep without Invoke, so it must run on the
            // form's thread.
            progressBarProceso.PerformStep();
        }

        private void btn_Pausa_Click(object sender, EventArgs e)
        {
            vPausa = true;
            btn_Pausa.Enabled = false;
        }

        /// <summary>
        /// Also hides the button, so false removes it from view rather than only disabling it.
        /// </summary>
        public void enbleBtn_Pausa(bool enable)
        {
            btn_Pausa.Enabled = enable;
            btn_Pausa.Visible = enable;
        }
    }
}
