/*
 * Handles company actions for a SignalR-backed management screen: disabling, enabling and
 * favouriting companies, saving a company's FIEL certificate, reading related-CFDI links from
 * invoice XML, and filling transmitter data from a file. Most actions load the company through
 * GetCompany, which derives TieneFIEL from whether a FIEL row exists. They then call the
 * orchestrator or storage facade and return the refreshed company list from
 * GetAllCompaniesWithStatus. CreateOrUpdateFiel saves the FIEL record before it recomputes the
 * FIEL status and syncs it across companies.
 */
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using SyvaTec.Common;
using SyvaTec.Core.Schemas;
using IxreNex.Abstractions;
using IxreNex.Abstractions.Api;
using IxreNex.Abstractions.Certifier;
using IxreNex.Abstractions.Connect;
using IxreNex.Abstractions.Data;
using IxreNex.Abstractions.Jobs;
using IxreNex.Abstractions.Orchestrator;
using IxreNex.Abstractions.Queue;
using IxreNex.Abstractions.Reports;
using IxreNex.Common;
using IxreNex.Common.Security;
using IxreNex.DataStorage;
using IxreNex.Models.Storage;
using IxreNex.Models.Storage.Api;
using IxreNex.Models.Storage.Data;
using IxreNex.Models.Storage.Options;
using IxreNex.Models.Tests;
using IxreNex.Models.Tests.Queue;

namespace IxreNex.Connect
{
	public partial class CompanyRequestHandler
	{
		/// <summary>
		/// Returns early with isOK false and an error message when the company has a FIEL and the
		/// given password does not match, so a wrong password never disables anything. Otherwise
		/// data is always refreshed, even when no company was found.
		/// </summary>
		private async Task<ToggleCompanyDelete> ToggleDelete(CompanyActionData companyActionData, Guid guidCompany)
		{
			var toggleCompanyDelete = new ToggleCompanyDelete();

			#region Assign Value
			var password = companyActionData.password;
			var currentCompany = companyActionData.currentCompany;
			var company = await GetCompany(guidCompany);
			#endregion

			#region Constraints
			#endregion

			#region Validations
			var fiel = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(guidCompany);

			// Because GetCompany sets TieneFIEL only when a FIEL row exists, fiel is loaded
			// whenever this branch runs. The plain input is compared with the decrypted stored
			// password.
			if (company != null && company.TieneFIEL)
			{
				var pwd = EncryptAndDecrypt.Decrypt(fiel.Password);
				if (password != pwd)
				{
					toggleCompanyDelete.isOK = false;
					toggleCompanyDelete.error = "La contraseña de la FIEL es incorrecta.";
					return toggleCompanyDelete;
				}
			}
			#endregion

			#region Main
			if (company != null)
			{
				_orchestrator.DisableCompany(company);
				// disableControl is set only when the disabled company is the one currently
				// selected, so the caller can lock its controls for it.
				if (currentCompany != null && currentCompany.HasCompany)
				{
					if (currentCompany.CompanyData.CompanyGuid == company.CompanyGuid)
						toggleCompanyDelete.disableControl = true;
				}
			}

			toggleCompanyDelete.data = await GetAllCompaniesWithStatus();
			#endregion

			return toggleCompanyDelete;
		}

		/// <summary>
		/// Returns an empty string for an unknown company, otherwise the refreshed company list
		/// after enabling it.
		/// </summary>
		private async Task<string> ToggleEnable(Guid guidCompany)
		{
			#region Assign Value
			string result = String.Empty;
			var company = await GetCompany(guidCompany);
			#endregion

			#region Consctraints
			if (company == null) return result;
			#endregion

			#region Validations
			#endregion

			#region Main
			_orchestrator.EnableCompany(company);

			result = await GetAllCompaniesWithStatus();
			#endregion

			#region Return
			return result;
			#endregion
		}

		private async Task<bool> ToggleFavorite(Guid companyGuid)
		{
			#region Constraints
			var result = false;
			#endregion

			#region Assign Data
			var company = await GetCompany(companyGuid);
			#endregion

			#region Validations
			if (company == null) return result;
			#endregion

			#region Main
			// The flag picks the opposite orchestrator call. The returned value is read back from
			// the same company object after that call.
			if (!company.EsFavorita)
				_orchestrator.MakeFavorite(company);
			else
				_orchestrator.UnmakeFavorite(company);

			result = company.EsFavorita;
			#endregion

			#region Return
			return result;
			#endregion
		}

		private static IEnumerable<CfdDataSAT> GetCfdDataSAT(string xml)
		{
			var xmlDocument = XmlNavigator.GetXmlDocument(xml);
			// local-name() matches the element whatever its namespace prefix. Each match is a UUID
			// attribute, so one item is produced per related CFDI.
			var CFDIs = xmlDocument.SelectNodes(@"//*[local-name()='CfdiRelacionado']/@UUID");
			return Leer_TipoRelacion_CFDIsRelacionados(CFDIs);
			#region

			// A lazy iterator, so nothing here runs until the caller enumerates the result.
			IEnumerable<CfdDataSAT> Leer_TipoRelacion_CFDIsRelacionados(System.Xml.XmlNodeList comprobante)
			{
				foreach (System.Xml.XmlNode uuidNode in comprobante)
				{
					// The attribute's parent is the CfdiRelacionado element, and that element's
					// parent is the group carrying TipoRelacion. For example, a group marked X
					// with two related entries yields two items, both with TipoRelacion X.
					var relacionadosNode = uuidNode.SelectSingleNode("parent::node()/parent::node()");
					var tipoRelacion = relacionadosNode.Attributes.GetNamedItem("TipoRelacion").Value;
					yield return new CfdDataSAT { UUID = uuidNode.Value, TipoRelacion = tipoRelacion };
				}
			}

			#endregion
		}

		private async Task ActualizarCompany(CompaniesData company)
			=> await _storageFacade.ActualizarEmpresaAsync(company);

		private async Task ActualizarFiel(FielRow fiel)
			=> await _storageFacade.ActualizarFielAsync(fiel);

		private async Task CreateOrUpdateFiel(FielRow fiel)
		{
			#region Constraints
			// Only a password that does not already decrypt gets encrypted, so an already
			// encrypted value is stored as is instead of being encrypted twice.
			var password = fiel.Password;
			if (!IsPasswordEncrypted(fiel.Password))
				password = EncryptAndDecrypt.Encrypt(fiel.Password);
			#endregion

			#region Validation
			var actualFiel = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(fiel.CompanyGuid);
			DateTime? fechaVencimiento = null;
			// The certificate file is opened under the impersonator with an empty password only to
			// read its NotAfter expiry, which becomes FechaVencimiento.
			_impersonator.Ejecutar(() =>
			{
				var x509Certificate2 = new X509Certificate2(fiel.CertificateFullPath, string.Empty);
				fechaVencimiento = x509Certificate2.NotAfter;
			});

			#endregion

			#region Main
			// An existing row with a non-empty company guid is overwritten field by field.
			// Otherwise the incoming row gets its file names, expiry and encrypted password and is
			// saved as new.
			if (actualFiel != null && actualFiel.CompanyGuid != Guid.Empty)
			{
				actualFiel.Password = password;
				actualFiel.CompanyGuid = fiel.CompanyGuid;
				actualFiel.RFC = fiel.RFC;
				actualFiel.CertificateFullPath = fiel.CertificateFullPath;
				actualFiel.CertificateName = Path.GetFileName(fiel.CertificateFullPath);
				actualFiel.KeyFullPath = fiel.KeyFullPath;
				actualFiel.KeyName = Path.GetFileName(fiel.KeyFullPath);
				actualFiel.FechaVencimiento = fechaVencimiento;

				await _storageFacade.ActualizarFielAsync(actualFiel);
			}
			else
			{
				fiel.CertificateName = Path.GetFileName(fiel.CertificateFullPath);
				fiel.KeyName = Path.GetFileName(fiel.KeyFullPath);
				fiel.FechaVencimiento = fechaVencimiento;
				fiel.Password = password;
				await _storageFacade.GuardarFielAsync(fiel);
			}

			// The status runs after the save above. It is written onto the company and then synced
			// to other companies.
			string estatusFiel = await FielValidator.GetStatusFielSpanHtml(_storageQueryFacade, _impersonator, fiel.CompanyGuid, fiel.RFC);
			await _storageFacade.ActualizarEstatusFielEmpresaAsync(fiel.CompanyGuid, estatusFiel);
			await this.SyncFielStatusForCompanies(fiel.CompanyGuid);
			#endregion
		}

		/// <summary>
		/// Always sets the flag to true. Nothing here clears it.
		/// </summary>
		private async Task ActualizarTieneFIEL(Guid CompanyGuid)
			=> await _storageFacade.ActualizarTieneFIELAsync(CompanyGuid, true);

		private async Task ActualizarScrappRequest(DownloadScrappRequest scrappRequest) => await _storageFacade.ActualizarScrappRequestAsync(scrappRequest);

		/// <summary>
		/// Sends rfc and name to both hub groups for this company guid, the plain one and the one
		/// with the -issued suffix. It then returns the company's group from the reloaded list as
		/// JSON.
		/// </summary>
		public async Task<string> SyncSingleCompany(string rfc, string name, Guid companyGuid)
		{
			//Reload Companies
			var list = await _storageFacade.ObtenerEmpresasAsync();

			//SignalR update
			GlobalHost.ConnectionManager.GetHubContext<ManageCompaniesHub>()
				.Clients.Group($"company_guidfiel_{companyGuid}").addMessage(rfc, name);
			GlobalHost.ConnectionManager.GetHubContext<ManageCompaniesHub>()
				.Clients.Group($"company_guidfiel_{companyGuid}-issued").addMessage(rfc, name);

			var group = GetGroup(companyGuid, list);

			var serializedObject = JsonConvert.SerializeObject(group);

			return serializedObject;
		}

		private bool IsPasswordEncrypted(string pwd)
		{
			// Null or empty counts as not encrypted.
			if (string.IsNullOrEmpty(pwd)) return false;

			// Only a password that decrypts counts as encrypted.
			try
			{
				EncryptAndDecrypt.Decrypt(pwd);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		#region Private Methods
		private void FillTransmitter(Transmitter transmitter, FileContent fileContent)
		{
			var xmlDocument = XmlNavigator.GetXmlDocument(fileContent.Xml);
			// RFCs, folio and serie pass through CheckInvalidChars. The tax folio and version are
			// copied unchanged.
			transmitter.RFC__Issuer = Utils.Utils.CheckInvalidChars(XmlNavigator.GetRfcNode(xmlDocument));
			transmitter.RFC__Receiver = Utils.Utils.CheckInvalidChars(XmlNavigator.GetRfcReceiverNode(xmlDocument));
			transmitter.Folio = Utils.Utils.CheckInvalidChars(XmlNavigator.GetFolioNode(xmlDocument));
			transmitter.Serie = Utils.Utils.CheckInvalidChars(XmlNavigator.GetSerieNode(xmlDocument));
			transmitter.TaxFolio = XmlNavigator.GetFolioFiscalNode(xmlDocument);
			transmitter.Version = XmlNavigator.GetVersionNode(xmlDocument);

			var pdfContent = fileContent.Pdf;

			// With no PDF the content is an empty string rather than null.
			transmitter.PdfContent = pdfContent != null ? Convert.ToBase64String(pdfContent.Data) : string.Empty;
			transmitter.XmlContent = fileContent.Xml;
		}

		private async Task<CompaniesData> GetCompany(Guid companyGuid)
		{
			#region Validation
			// Both lookups run before the null check. A missing company returns null, and
			// TieneFIEL reflects only whether a FIEL row exists, not any stored flag.
			var company = await _storageQueryFacade.ObtenerEmpresaPorGuidAsync(companyGuid);
			var fiel = await _storageQueryFacade.ObtenerFielPorCompanyGuidAsync(companyGuid);
			#endregion
			if (company == null)
			{
				return null;
			}

			#region Main
			company.TieneFIEL = fiel != null;
			#endregion

			return company;
		}
		#endregion
	}

}
