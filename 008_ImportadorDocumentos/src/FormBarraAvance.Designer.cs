namespace Importador_Documentos
{
    partial class FormBarraAvance
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBarraAvance));
            this.progressBarProceso = new System.Windows.Forms.ProgressBar();
            this.label_ProcesoActual = new System.Windows.Forms.Label();
            this.btn_Pausa = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // progressBarProceso
            // 
            this.progressBarProceso.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBarProceso.Location = new System.Drawing.Point(11, 36);
            this.progressBarProceso.Name = "progressBarProceso";
            this.progressBarProceso.Size = new System.Drawing.Size(323, 23);
            this.progressBarProceso.TabIndex = 1;
            // 
            // label_ProcesoActual
            // 
            this.label_ProcesoActual.AutoSize = true;
            this.label_ProcesoActual.Location = new System.Drawing.Point(13, 17);
            this.label_ProcesoActual.Name = "label_ProcesoActual";
            this.label_ProcesoActual.Size = new System.Drawing.Size(0, 13);
            this.label_ProcesoActual.TabIndex = 2;
            // 
            // btn_Pausa
            // 
            this.btn_Pausa.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.btn_Pausa.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Pausa.Location = new System.Drawing.Point(134, 67);
            this.btn_Pausa.Name = "btn_Pausa";
            this.btn_Pausa.Size = new System.Drawing.Size(75, 23);
            this.btn_Pausa.TabIndex = 3;
            this.btn_Pausa.Text = "Detener";
            this.btn_Pausa.UseVisualStyleBackColor = true;
            this.btn_Pausa.Click += new System.EventHandler(this.btn_Pausa_Click);
            // 
            // FormBarraAvance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(346, 100);
            this.ControlBox = false;
            this.Controls.Add(this.btn_Pausa);
            this.Controls.Add(this.label_ProcesoActual);
            this.Controls.Add(this.progressBarProceso);
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormBarraAvance";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Procesando...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ProgressBar progressBarProceso;
        private System.Windows.Forms.Label label_ProcesoActual;
        private System.Windows.Forms.Button btn_Pausa;
    }
}
