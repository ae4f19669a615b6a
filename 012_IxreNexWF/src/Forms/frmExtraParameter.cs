using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using IxreNex.Models.Cliente;
using IxreNex.Models.SACI;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Descargas;
using IxreNex.WF.Communication;
using IxreNex.WF.Model;
using IxreNex.WF.Services;

namespace IxreNex.WF.Forms
{
    /// <summary>
    /// Datos adicionales (referencia, observaciones, proceso, responsable) de los comprobantes
    /// seleccionados de una solicitud.
    /// </summary>
    public class frmExtraParameter : Form
    {
        public DownloadRequest _selectedDownloadRequest;
        public List<DownloadReqDocument> _selectedDocumentRequest = new List<DownloadReqDocument>();
        public CfdiSearchFilters cfdiSearchFilters;
        public Guid currentGuidId;
        public CompaniesData _companyData;
        public DownloadServiceProxy _downloadProxy;

        private readonly CurrentCompany _company;
        private readonly List<string> _skippedUuids = new List<string>();
        private readonly List<string> _skippedXmls = new List<string>();
        private readonly List<string> _skippedPdfs = new List<string>();
        private readonly List<Guid> _skippedGuids = new List<Guid>();
        private readonly bool _isSelectAll;
        private readonly bool _saciRunning;

        private readonly Label lblResumen = new Label();
        private readonly TextBox txtReferencia = new TextBox();
        private readonly TextBox txtObservaciones = new TextBox();
        private readonly TextBox txtProceso = new TextBox();
        private readonly ComboBox txtResponsable = new ComboBox();

        public frmExtraParameter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Running this() first calls InitializeComponent. A null list keeps the empty list from
        /// the field initializer, so the counts never fail on null.
        /// </summary>
        public frmExtraParameter(CurrentCompany company, List<string> skippedUuids, List<string> skippedXmls, List<string> skippedPdfs,
            List<Guid> skippedGuids, bool isSelectAll, bool saciRunning) : this()
        {
            _company = company;
            _skippedUuids = skippedUuids ?? _skippedUuids;
            _skippedXmls = skippedXmls ?? _skippedXmls;
            _skippedPdfs = skippedPdfs ?? _skippedPdfs;
            _skippedGuids = skippedGuids ?? _skippedGuids;
            _isSelectAll = isSelectAll;
            _saciRunning = saciRunning;
        }

        /// <summary>
        /// El comando de la página: arma el diálogo con la solicitud y los comprobantes seleccionados.
        /// </summary>
        public async Task HandleDownloadCommand(frmMain frm, UuidSelectionResult uuids, string documentType, SaciAvailabilityResult saciStatus)
        {
            // When frm.filtros exists, it is the main form's own object, so isSelectAll and Id are
            // written into the main form's filters.
            CfdiSearchFilters filtros = frm.filtros ?? new CfdiSearchFilters();
            filtros.isSelectAll = uuids?.isSelectAll ?? false;
            filtros.Id = documentType;
            // The page's unticked documents; none when it sends no list.
            var seleccion = uuids ?? new UuidSelectionResult();
            // A non-null uuids is the caller's object, and its list is filled in place.
            seleccion.uuids ??= new List<string>();
            var manager = new DownloadRequestDetailsManager(frm);
            // This path works through DownloadRequestDetailsManager and uses none of this
            // instance's fields. A null saciStatus counts as inactive.
            await manager.ShowExtraParamsDialog(frm.guidCompany, seleccion, filtros, saciStatus?.IsActive ?? false);
        }

        protected override async void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // A null company leaves the RFC blank before the colon.
            lblResumen.Text = $"{_company?.CompanyData?.RFC}: {_selectedDocumentRequest.Count} comprobante(s) de la solicitud {_selectedDownloadRequest?.Id}; {_skippedUuids.Count} sin seleccionar."
                + (_saciRunning ? string.Empty : " SACI no está disponible.");
            // The responsible people the ADD knows for the company (its DSLID).
            if (_downloadProxy != null && _companyData?.DSLID is Guid dslid)
                txtResponsable.Items.AddRange((await _downloadProxy.GetListResp(dslid) ?? new List<string>()).ToArray());
        }

        private void Aceptar(object sender, EventArgs e)
        {
            // Every selected document gets the same four values, replacing what it had, even when
            // a box is empty.
            foreach (DownloadReqDocument document in _selectedDocumentRequest)
            {
                document.Referencia = txtReferencia.Text;
                document.Observaciones = txtObservaciones.Text;
                document.Proceso = txtProceso.Text;
                document.Responsable = txtResponsable.Text;
            }
            // Stored with the documents by the service, and written to their documents in the ADD.
            var datos = new DownloadReqDocument { GuidCompany = currentGuidId, Referencia = txtReferencia.Text, Observaciones = txtObservaciones.Text,
                Proceso = txtProceso.Text, Responsable = txtResponsable.Text };
            _downloadProxy?.UpdateAddMetadata(_selectedDocumentRequest, datos);
            // The ADD is updated only when the company has a DSLID. The service update above needs
            // only the proxy.
            if (_companyData?.DSLID is Guid dslid)
                _downloadProxy?.ModificaMetadataMasivo(dslid, _selectedDocumentRequest.Select(d => d.Uuid).ToList(), datos);
            // OK is set before Close. Cancel gets its result from the button's DialogResult.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void InitializeComponent()
        {
            Text = "Datos adicionales";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 250);

            lblResumen.Location = new Point(12, 12);
            lblResumen.Size = new Size(396, 36);
            Controls.Add(lblResumen);

            int y = 56;
            foreach (var (label, box) in new (string, Control)[] { ("Referencia", txtReferencia), ("Observaciones", txtObservaciones), ("Proceso", txtProceso), ("Responsable", txtResponsable) })
            {
                Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), Size = new Size(100, 20) });
                box.Location = new Point(120, y);
                box.Size = new Size(288, 20);
                Controls.Add(box);
                y += 32;
            }

            var btnAceptar = new Button { Text = "Aceptar", Location = new Point(240, y + 8), Size = new Size(80, 26) };
            btnAceptar.Click += Aceptar;
            var btnCancelar = new Button { Text = "Cancelar", Location = new Point(328, y + 8), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
            Controls.Add(btnAceptar);
            Controls.Add(btnCancelar);
            AcceptButton = btnAceptar;
            CancelButton = btnCancelar;
        }
    }
}
