namespace Importador_Documentos
{
    partial class FormPrincipal
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.RadioButton radioButtonSecudoc;
        private System.Windows.Forms.Panel panel_Info;
        private System.Windows.Forms.TextBox textBox_Info;
        private System.Windows.Forms.Label label_Secudoc;
        public System.Windows.Forms.TextBox text_Secudoc;
        private System.Windows.Forms.Panel panel_Titulo_1;
        private System.Windows.Forms.Label label_Titulo_1;
        private System.Windows.Forms.Button btn_Cerrar;
        private System.Windows.Forms.Button btn_Procesar;
        private System.Windows.Forms.RadioButton radioButtonCarpeta;
        private System.Windows.Forms.Panel panel_Botones;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
        private Microsoft.VisualBasic.PowerPacks.LineShape Separador_1;
        private System.Windows.Forms.Label label_Obligatorio;
        private System.ComponentModel.BackgroundWorker backgroundWorkerExtraeSecudoc;
        public System.Windows.Forms.TextBox text_Directorio;
        private System.Windows.Forms.Label label_Directorio;
        private System.Windows.Forms.Button btn_f3_Directorio;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDirectorioCarga;
        private System.ComponentModel.BackgroundWorker backgroundWorkerAgregaATablaSecudoc;
        private System.ComponentModel.BackgroundWorker backgroundWorkerAsociaDocumentos;
        private System.ComponentModel.BackgroundWorker backgroundWorkerCargaDocumentosDSL;
        private System.ComponentModel.BackgroundWorker backgroundWorkerBuscaDocumentos;
        private System.Windows.Forms.ComboBox comboEmpresasAdmin;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer2;
        private Microsoft.VisualBasic.PowerPacks.LineShape Separador_2;
        private System.Windows.Forms.Panel panel_Titulo_2;
        private System.Windows.Forms.Label label_Titulo_2;
        public System.Windows.Forms.TextBox text_Bitacora;
        private System.Windows.Forms.Button btn_f3_Bitacora;
        private System.Windows.Forms.Label label_Bitacora;
        private System.Windows.Forms.OpenFileDialog openFile_Bitacora;
        public System.Windows.Forms.Panel panel_Mensajes;
        private System.Windows.Forms.Label label_Panel_Mensajes;
        private System.Windows.Forms.PictureBox picture_Img_Mensajes;
        private System.Windows.Forms.Label label1;
        private System.ComponentModel.BackgroundWorker backgroundWorkerEscribeDocumNoEncontrados;
        private System.ComponentModel.BackgroundWorker backgroundWorkerConvierteTablasContaBan;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormPrincipal));
            this.radioButtonSecudoc = new System.Windows.Forms.RadioButton();
            this.panel_Info = new System.Windows.Forms.Panel();
            this.textBox_Info = new System.Windows.Forms.TextBox();
            this.label_Secudoc = new System.Windows.Forms.Label();
            this.text_Secudoc = new System.Windows.Forms.TextBox();
            this.panel_Titulo_1 = new System.Windows.Forms.Panel();
            this.label_Titulo_1 = new System.Windows.Forms.Label();
            this.radioButtonCarpeta = new System.Windows.Forms.RadioButton();
            this.panel_Botones = new System.Windows.Forms.Panel();
            this.btn_Cerrar = new System.Windows.Forms.Button();
            this.btn_Procesar = new System.Windows.Forms.Button();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.Separador_1 = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.backgroundWorkerCargaDocumentosDSL = new System.ComponentModel.BackgroundWorker();
            this.label_Obligatorio = new System.Windows.Forms.Label();
            this.backgroundWorkerBuscaDocumentos = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerExtraeSecudoc = new System.ComponentModel.BackgroundWorker();
            this.text_Directorio = new System.Windows.Forms.TextBox();
            this.label_Directorio = new System.Windows.Forms.Label();
            this.btn_f3_Directorio = new System.Windows.Forms.Button();
            this.folderBrowserDirectorioCarga = new System.Windows.Forms.FolderBrowserDialog();
            this.backgroundWorkerAgregaATablaSecudoc = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerAsociaDocumentos = new System.ComponentModel.BackgroundWorker();
            this.comboEmpresasAdmin = new System.Windows.Forms.ComboBox();
            this.shapeContainer2 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.Separador_2 = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.panel_Titulo_2 = new System.Windows.Forms.Panel();
            this.label_Titulo_2 = new System.Windows.Forms.Label();
            this.text_Bitacora = new System.Windows.Forms.TextBox();
            this.btn_f3_Bitacora = new System.Windows.Forms.Button();
            this.label_Bitacora = new System.Windows.Forms.Label();
            this.openFile_Bitacora = new System.Windows.Forms.OpenFileDialog();
            this.panel_Mensajes = new System.Windows.Forms.Panel();
            this.picture_Img_Mensajes = new System.Windows.Forms.PictureBox();
            this.label_Panel_Mensajes = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.backgroundWorkerEscribeDocumNoEncontrados = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerConvierteTablasContaBan = new System.ComponentModel.BackgroundWorker();
            this.panel_Info.SuspendLayout();
            this.panel_Titulo_1.SuspendLayout();
            this.panel_Botones.SuspendLayout();
            this.panel_Titulo_2.SuspendLayout();
            this.panel_Mensajes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_Img_Mensajes)).BeginInit();
            this.SuspendLayout();
            // 
            // radioButtonSecudoc
            // 
            this.radioButtonSecudoc.AccessibleRole = System.Windows.Forms.AccessibleRole.WhiteSpace;
            resources.ApplyResources(this.radioButtonSecudoc, "radioButtonSecudoc");
            this.radioButtonSecudoc.Checked = true;
            this.radioButtonSecudoc.Name = "radioButtonSecudoc";
            this.radioButtonSecudoc.TabStop = true;
            this.radioButtonSecudoc.UseVisualStyleBackColor = true;
            this.radioButtonSecudoc.CheckedChanged += new System.EventHandler(this.radioButtonSecudoc_CheckedChanged);
            // 
            // panel_Info
            // 
            this.panel_Info.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel_Info.Controls.Add(this.textBox_Info);
            resources.ApplyResources(this.panel_Info, "panel_Info");
            this.panel_Info.Name = "panel_Info";
            // 
            // textBox_Info
            // 
            this.textBox_Info.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.textBox_Info, "textBox_Info");
            this.textBox_Info.ForeColor = System.Drawing.Color.DarkBlue;
            this.textBox_Info.Name = "textBox_Info";
            this.textBox_Info.ReadOnly = true;
            this.textBox_Info.TabStop = false;
            // 
            // label_Secudoc
            // 
            resources.ApplyResources(this.label_Secudoc, "label_Secudoc");
            this.label_Secudoc.Name = "label_Secudoc";
            // 
            // text_Secudoc
            // 
            this.text_Secudoc.BackColor = System.Drawing.SystemColors.ControlLight;
            resources.ApplyResources(this.text_Secudoc, "text_Secudoc");
            this.text_Secudoc.Name = "text_Secudoc";
            this.text_Secudoc.ReadOnly = true;
            // 
            // panel_Titulo_1
            // 
            this.panel_Titulo_1.BackColor = System.Drawing.Color.Teal;
            this.panel_Titulo_1.Controls.Add(this.label_Titulo_1);
            resources.ApplyResources(this.panel_Titulo_1, "panel_Titulo_1");
            this.panel_Titulo_1.Name = "panel_Titulo_1";
            // 
            // label_Titulo_1
            // 
            resources.ApplyResources(this.label_Titulo_1, "label_Titulo_1");
            this.label_Titulo_1.BackColor = System.Drawing.Color.Teal;
            this.label_Titulo_1.ForeColor = System.Drawing.Color.White;
            this.label_Titulo_1.Name = "label_Titulo_1";
            // 
            // radioButtonCarpeta
            // 
            resources.ApplyResources(this.radioButtonCarpeta, "radioButtonCarpeta");
            this.radioButtonCarpeta.Name = "radioButtonCarpeta";
            this.radioButtonCarpeta.TabStop = true;
            this.radioButtonCarpeta.UseVisualStyleBackColor = true;
            this.radioButtonCarpeta.CheckedChanged += new System.EventHandler(this.radioButtonCarpeta_CheckedChanged);
            // 
            // panel_Botones
            // 
            this.panel_Botones.BackColor = System.Drawing.Color.White;
            this.panel_Botones.Controls.Add(this.btn_Cerrar);
            this.panel_Botones.Controls.Add(this.btn_Procesar);
            this.panel_Botones.Controls.Add(this.shapeContainer1);
            resources.ApplyResources(this.panel_Botones, "panel_Botones");
            this.panel_Botones.Name = "panel_Botones";
            // 
            // btn_Cerrar
            // 
            this.btn_Cerrar.BackColor = System.Drawing.Color.White;
            this.btn_Cerrar.FlatAppearance.BorderSize = 0;
            this.btn_Cerrar.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btn_Cerrar, "btn_Cerrar");
            this.btn_Cerrar.Image = global::Importador_Documentos.Properties.Resources.imgCerrar;
            this.btn_Cerrar.Name = "btn_Cerrar";
            this.btn_Cerrar.UseVisualStyleBackColor = false;
            this.btn_Cerrar.Click += new System.EventHandler(this.btn_Cerrar_Click);
            // 
            // btn_Procesar
            // 
            this.btn_Procesar.BackColor = System.Drawing.Color.White;
            this.btn_Procesar.FlatAppearance.BorderSize = 0;
            this.btn_Procesar.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btn_Procesar, "btn_Procesar");
            this.btn_Procesar.Image = global::Importador_Documentos.Properties.Resources.imgProcesar24;
            this.btn_Procesar.Name = "btn_Procesar";
            this.btn_Procesar.UseVisualStyleBackColor = false;
            this.btn_Procesar.Click += new System.EventHandler(this.btn_Procesar_Click);
            // 
            // shapeContainer1
            // 
            resources.ApplyResources(this.shapeContainer1, "shapeContainer1");
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.Separador_1});
            this.shapeContainer1.TabStop = false;
            // 
            // Separador_1
            // 
            resources.ApplyResources(this.Separador_1, "Separador_1");
            this.Separador_1.Name = "Separador_1";
            // 
            // backgroundWorkerCargaDocumentosDSL
            // 
            this.backgroundWorkerCargaDocumentosDSL.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerCargaDocumentosDSL_DoWork);
            this.backgroundWorkerCargaDocumentosDSL.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerCargaDocumentosDSL_ProgressChanged);
            this.backgroundWorkerCargaDocumentosDSL.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerCargaDocumentosDSL_RunWorkerCompleted);
            // 
            // label_Obligatorio
            // 
            resources.ApplyResources(this.label_Obligatorio, "label_Obligatorio");
            this.label_Obligatorio.Name = "label_Obligatorio";
            // 
            // backgroundWorkerBuscaDocumentos
            // 
            this.backgroundWorkerBuscaDocumentos.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerBuscaDocumentos_DoWork);
            this.backgroundWorkerBuscaDocumentos.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerBuscaDocumentos_ProgressChanged);
            this.backgroundWorkerBuscaDocumentos.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerBuscaDocumentos_RunWorkerCompleted);
            // 
            // backgroundWorkerExtraeSecudoc
            // 
            this.backgroundWorkerExtraeSecudoc.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerExtraeSecudoc_DoWork);
            this.backgroundWorkerExtraeSecudoc.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerExtraeSecudoc_ProgressChanged);
            this.backgroundWorkerExtraeSecudoc.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerExtraeSecudoc_RunWorkerCompleted);
            // 
            // text_Directorio
            // 
            this.text_Directorio.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.text_Directorio, "text_Directorio");
            this.text_Directorio.Name = "text_Directorio";
            // 
            // label_Directorio
            // 
            resources.ApplyResources(this.label_Directorio, "label_Directorio");
            this.label_Directorio.Name = "label_Directorio";
            // 
            // btn_f3_Directorio
            // 
            resources.ApplyResources(this.btn_f3_Directorio, "btn_f3_Directorio");
            this.btn_f3_Directorio.Name = "btn_f3_Directorio";
            this.btn_f3_Directorio.UseVisualStyleBackColor = true;
            this.btn_f3_Directorio.Click += new System.EventHandler(this.btn_f3_Directorio_Click);
            // 
            // backgroundWorkerAgregaATablaSecudoc
            // 
            this.backgroundWorkerAgregaATablaSecudoc.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAgregaATablaSecudoc_DoWork);
            this.backgroundWorkerAgregaATablaSecudoc.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerAgregaATablaSecudoc_ProgressChanged);
            this.backgroundWorkerAgregaATablaSecudoc.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAgregaATablaSecudoc_RunWorkerCompleted);
            // 
            // backgroundWorkerAsociaDocumentos
            // 
            this.backgroundWorkerAsociaDocumentos.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerAsociaDocumentos_DoWork);
            this.backgroundWorkerAsociaDocumentos.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerAsociaDocumentos_ProgressChanged);
            this.backgroundWorkerAsociaDocumentos.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerAsociaDocumentos_RunWorkerCompleted);
            // 
            // comboEmpresasAdmin
            // 
            this.comboEmpresasAdmin.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.comboEmpresasAdmin, "comboEmpresasAdmin");
            this.comboEmpresasAdmin.FormattingEnabled = true;
            this.comboEmpresasAdmin.Name = "comboEmpresasAdmin";
            this.comboEmpresasAdmin.SelectedIndexChanged += new System.EventHandler(this.comboEmpresasAdmin_SelectedIndexChanged);
            // 
            // shapeContainer2
            // 
            resources.ApplyResources(this.shapeContainer2, "shapeContainer2");
            this.shapeContainer2.Name = "shapeContainer2";
            this.shapeContainer2.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.Separador_2});
            this.shapeContainer2.TabStop = false;
            // 
            // Separador_2
            // 
            resources.ApplyResources(this.Separador_2, "Separador_2");
            this.Separador_2.Name = "Separador_2";
            // 
            // panel_Titulo_2
            // 
            this.panel_Titulo_2.BackColor = System.Drawing.Color.Teal;
            this.panel_Titulo_2.Controls.Add(this.label_Titulo_2);
            resources.ApplyResources(this.panel_Titulo_2, "panel_Titulo_2");
            this.panel_Titulo_2.Name = "panel_Titulo_2";
            // 
            // label_Titulo_2
            // 
            resources.ApplyResources(this.label_Titulo_2, "label_Titulo_2");
            this.label_Titulo_2.BackColor = System.Drawing.Color.Teal;
            this.label_Titulo_2.ForeColor = System.Drawing.Color.White;
            this.label_Titulo_2.Name = "label_Titulo_2";
            // 
            // text_Bitacora
            // 
            this.text_Bitacora.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.text_Bitacora, "text_Bitacora");
            this.text_Bitacora.Name = "text_Bitacora";
            // 
            // btn_f3_Bitacora
            // 
            resources.ApplyResources(this.btn_f3_Bitacora, "btn_f3_Bitacora");
            this.btn_f3_Bitacora.Name = "btn_f3_Bitacora";
            this.btn_f3_Bitacora.UseVisualStyleBackColor = true;
            this.btn_f3_Bitacora.Click += new System.EventHandler(this.btn_f3_Bitacora_Click);
            // 
            // label_Bitacora
            // 
            resources.ApplyResources(this.label_Bitacora, "label_Bitacora");
            this.label_Bitacora.Name = "label_Bitacora";
            // 
            // openFile_Bitacora
            // 
            resources.ApplyResources(this.openFile_Bitacora, "openFile_Bitacora");
            this.openFile_Bitacora.FileOk += new System.ComponentModel.CancelEventHandler(this.openFile_Bitacora_FileOk);
            // 
            // panel_Mensajes
            // 
            this.panel_Mensajes.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.panel_Mensajes, "panel_Mensajes");
            this.panel_Mensajes.Controls.Add(this.picture_Img_Mensajes);
            this.panel_Mensajes.Controls.Add(this.label_Panel_Mensajes);
            this.panel_Mensajes.Name = "panel_Mensajes";
            // 
            // picture_Img_Mensajes
            // 
            resources.ApplyResources(this.picture_Img_Mensajes, "picture_Img_Mensajes");
            this.picture_Img_Mensajes.Name = "picture_Img_Mensajes";
            this.picture_Img_Mensajes.TabStop = false;
            // 
            // label_Panel_Mensajes
            // 
            resources.ApplyResources(this.label_Panel_Mensajes, "label_Panel_Mensajes");
            this.label_Panel_Mensajes.Name = "label_Panel_Mensajes";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DarkBlue;
            this.label1.Name = "label1";
            // 
            // backgroundWorkerEscribeDocumNoEncontrados
            // 
            this.backgroundWorkerEscribeDocumNoEncontrados.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerEscribeDocumNoEncontrados_DoWork);
            this.backgroundWorkerEscribeDocumNoEncontrados.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerEscribeDocumNoEncontrados_ProgressChanged);
            this.backgroundWorkerEscribeDocumNoEncontrados.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerEscribeDocumNoEncontrados_RunWorkerCompleted);
            // 
            // backgroundWorkerConvierteTablasContaBan
            // 
            this.backgroundWorkerConvierteTablasContaBan.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerConvierteTablasContaBan_DoWork);
            this.backgroundWorkerConvierteTablasContaBan.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorkerConvierteTablasContaBan_ProgressChanged);
            this.backgroundWorkerConvierteTablasContaBan.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerConvierteTablasContaBan_RunWorkerCompleted);
            // 
            // FormPrincipal
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label_Bitacora);
            this.Controls.Add(this.btn_f3_Bitacora);
            this.Controls.Add(this.text_Bitacora);
            this.Controls.Add(this.panel_Titulo_2);
            this.Controls.Add(this.comboEmpresasAdmin);
            this.Controls.Add(this.btn_f3_Directorio);
            this.Controls.Add(this.label_Directorio);
            this.Controls.Add(this.text_Directorio);
            this.Controls.Add(this.label_Obligatorio);
            this.Controls.Add(this.radioButtonSecudoc);
            this.Controls.Add(this.panel_Info);
            this.Controls.Add(this.label_Secudoc);
            this.Controls.Add(this.text_Secudoc);
            this.Controls.Add(this.panel_Titulo_1);
            this.Controls.Add(this.panel_Mensajes);
            this.Controls.Add(this.radioButtonCarpeta);
            this.Controls.Add(this.panel_Botones);
            this.Controls.Add(this.shapeContainer2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPrincipal";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormPrincipal_KeyDown);
            this.panel_Info.ResumeLayout(false);
            this.panel_Info.PerformLayout();
            this.panel_Titulo_1.ResumeLayout(false);
            this.panel_Titulo_1.PerformLayout();
            this.panel_Botones.ResumeLayout(false);
            this.panel_Titulo_2.ResumeLayout(false);
            this.panel_Titulo_2.PerformLayout();
            this.panel_Mensajes.ResumeLayout(false);
            this.panel_Mensajes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_Img_Mensajes)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
