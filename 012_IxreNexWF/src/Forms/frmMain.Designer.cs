namespace IxreNex.WF.Forms
{
    partial class frmMain
    {
        /// <summary>
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpiar los recursos que se estén usando.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código generado por el Diseñador de Windows Forms

        private void InitializeComponent()
        {
            this.pnlLoading = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.Label();
            this.pbLoading = new System.Windows.Forms.ProgressBar();
            this.btnHideDownlRequest = new System.Windows.Forms.CheckBox();
            this.btnPreferredDateFormat = new System.Windows.Forms.CheckBox();
            this.pnlLoading.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoading
            // 
            this.pnlLoading.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pnlLoading.Controls.Add(this.pbLoading);
            this.pnlLoading.Controls.Add(this.lblLoading);
            this.pnlLoading.Controls.Add(this.lblTitle);
            this.pnlLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlLoading.Name = "pnlLoading";
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F);
            this.lblTitle.Location = new System.Drawing.Point(40, 220);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(1180, 30);
            this.lblTitle.Text = "Cargando aplicación";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblLoading
            // 
            this.lblLoading.Location = new System.Drawing.Point(40, 260);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(1180, 24);
            this.lblLoading.Text = "Por favor espere un momento. Inicializando componentes.";
            this.lblLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pbLoading
            // 
            this.pbLoading.Location = new System.Drawing.Point(430, 300);
            this.pbLoading.Name = "pbLoading";
            this.pbLoading.Size = new System.Drawing.Size(400, 16);
            // 
            // btnHideDownlRequest
            // 
            this.btnHideDownlRequest.Name = "btnHideDownlRequest";
            this.btnHideDownlRequest.Visible = false;
            // 
            // btnPreferredDateFormat
            // 
            this.btnPreferredDateFormat.Name = "btnPreferredDateFormat";
            this.btnPreferredDateFormat.Visible = false;
            // 
            // frmMain
            // 
            this.ClientSize = new System.Drawing.Size(1262, 673);
            this.Controls.Add(this.pnlLoading);
            this.Controls.Add(this.btnHideDownlRequest);
            this.Controls.Add(this.btnPreferredDateFormat);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "XML en Línea";
            this.pnlLoading.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlLoading;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblLoading;
        private System.Windows.Forms.ProgressBar pbLoading;
        public System.Windows.Forms.CheckBox btnHideDownlRequest;
        public System.Windows.Forms.CheckBox btnPreferredDateFormat;
    }
}
