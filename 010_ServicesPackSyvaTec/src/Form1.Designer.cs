namespace ServicesPackSyvaTec
{
    partial class Form1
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.txtRutaSyvaTec = new System.Windows.Forms.TextBox();
            this.lblRutaBancos = new System.Windows.Forms.Label();
            this.btnRutaBancos = new System.Windows.Forms.Button();
            this.btnProcesar = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // txtRutaSyvaTec
            // 
            this.txtRutaSyvaTec.Location = new System.Drawing.Point(16, 49);
            this.txtRutaSyvaTec.Margin = new System.Windows.Forms.Padding(2);
            this.txtRutaSyvaTec.Name = "txtRutaSyvaTec";
            this.txtRutaSyvaTec.ReadOnly = true;
            this.txtRutaSyvaTec.Size = new System.Drawing.Size(480, 20);
            this.txtRutaSyvaTec.TabIndex = 0;
            // 
            // lblRutaBancos
            // 
            this.lblRutaBancos.AutoSize = true;
            this.lblRutaBancos.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRutaBancos.Location = new System.Drawing.Point(16, 30);
            this.lblRutaBancos.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRutaBancos.Name = "lblRutaBancos";
            this.lblRutaBancos.Size = new System.Drawing.Size(408, 15);
            this.lblRutaBancos.TabIndex = 1;
            this.lblRutaBancos.Text = "Seleccione la carpeta XML en línea® de la ruta de instalación ";
            // 
            // btnRutaBancos
            // 
            this.btnRutaBancos.AutoSize = true;
            this.btnRutaBancos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRutaBancos.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.btnRutaBancos.Location = new System.Drawing.Point(494, 47);
            this.btnRutaBancos.Margin = new System.Windows.Forms.Padding(2);
            this.btnRutaBancos.Name = "btnRutaBancos";
            this.btnRutaBancos.Size = new System.Drawing.Size(29, 26);
            this.btnRutaBancos.TabIndex = 2;
            this.btnRutaBancos.Text = "...";
            this.btnRutaBancos.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRutaBancos.UseVisualStyleBackColor = true;
            this.btnRutaBancos.Click += new System.EventHandler(this.btnRuta_Click);
            // 
            // btnProcesar
            // 
            this.btnProcesar.Location = new System.Drawing.Point(16, 80);
            this.btnProcesar.Margin = new System.Windows.Forms.Padding(2);
            this.btnProcesar.Name = "btnProcesar";
            this.btnProcesar.Size = new System.Drawing.Size(116, 27);
            this.btnProcesar.TabIndex = 7;
            this.btnProcesar.Text = "Procesar ...";
            this.btnProcesar.UseVisualStyleBackColor = true;
            this.btnProcesar.Click += new System.EventHandler(this.btnProcesar_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(137, 86);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(386, 18);
            this.progressBar1.TabIndex = 8;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(540, 121);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.btnProcesar);
            this.Controls.Add(this.btnRutaBancos);
            this.Controls.Add(this.lblRutaBancos);
            this.Controls.Add(this.txtRutaSyvaTec);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Service Pack XML en línea";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblRutaBancos;
        private System.Windows.Forms.Button btnRutaBancos;
        private System.Windows.Forms.TextBox txtRutaSyvaTec;
        private System.Windows.Forms.Button btnProcesar;
        private System.Windows.Forms.ProgressBar progressBar1;
    }
}
