#region

using SaciEntities.Sessions;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using IxreNex.ADD.DigitalStorageServiceReference;
using IxreNex.Models.ADD;
using IxreNex.Models.Storage.Data;

#endregion

namespace IxreNex.ADD 
{
    /// <summary>
    /// Defines the <see cref="IADDManager" />
    /// </summary>
    public interface IADDManager
    {
        /// <summary>
        /// The GetSession
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="Session"/></returns>
        Session GetSession(string guidCompany);

        /// <summary>
        /// The GetResponsables
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <param name="forceRefresh">The forceRefresh<see cref="bool"/></param>
        /// <returns>The <see cref="List{ListItem}"/></returns>
        List<ListItem> GetResponsables(string guidCompany, bool forceRefresh = false);

        /// <summary>
        /// The InitSession
        /// </summary>
        void InitSession();

        /// <summary>
        /// The GetCompanies
        /// </summary>
        /// <param name="HS">The HS<see cref="bool"/></param>
        /// <returns>The <see cref="List{Company}"/></returns>
        List<Company> GetCompanies(bool HS = true);

        /// <summary>
        /// The GetProcesses
        /// </summary>
        /// <returns>The <see cref="List{ListItem}"/></returns>
        List<ListItem> GetProcesses();

        /// <summary>
        /// The GetCompanyInfo
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="Company"/></returns>
        Company GetCompanyInfo(string guidCompany);

        /// <summary>
        /// The GetSATReceipts
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <param name="summary">The summary<see cref="LoadingSummary"/></param>
        /// <returns>The <see cref="SATReceiptResult"/></returns>
        SATReceiptResult GetSATReceipts(string guidCompany, ref LoadingSummary summary);

        /// <summary>
        /// The SetType
        /// </summary>
        /// <param name="type">The type<see cref="int"/></param>
        void SetType(int type);

        /// <summary>
        /// The SaveMetadataADD
        /// </summary>
        /// <param name="list">The list<see cref="List{SATReceipt}"/></param>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        void SaveMetadataADD(List<SATReceipt> list, string guidCompany);

        /// <summary>
        /// The SaveDocumentADD
        /// </summary>
        /// <param name="list">The list<see cref="List{SATReceipt}"/></param>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        void SaveDocumentADD(ref List<SATReceipt> list, string guidCompany);

        /// <summary>
        /// The SaveLatestUpload
        /// </summary>
        /// <param name="list">The list<see cref="List{SATReceipt}"/></param>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        void SaveLatestUpload(List<SATReceipt> list, string guidCompany);

        /// <summary>
        /// The GetLatestUpload
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="List{SATReceipt}"/></returns>
        List<SATReceipt> GetLatestUpload(string guidCompany);

        /// <summary>
        /// The ValidateRFCOwnership
        /// </summary>
        /// <param name="list">The list<see cref="List{SATReceipt}"/></param>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="bool"/></returns>
        bool ValidateRFCOwnership(List<SATReceipt> list, string guidCompany);

        /// <summary>
        /// The GetSerialNumber
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        string GetSerialNumber();

        /// <summary>
        /// The GetTempDirectory
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        string GetTempDirectory();

        /// <summary>
        /// The GetCompanyRFC
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="string"/></returns>
        string GetCompanyRFC(string guidCompany);

        /// <summary>
        /// The GetSaciVersion
        /// </summary>
        /// <returns>The <see cref="string"/></returns>
        string GetSaciVersion();

        /// <summary>
        /// The ValidateSaciVersion
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        bool ValidateSaciVersion();

        /// <summary>
        /// Read-only on the interface. Implementations decide where the value comes from, and
        /// callers cannot change it through IADDManager.
        /// </summary>
        string SaciUri { get; }

        /// <summary>
        /// The GetCompanyData
        /// </summary>
        /// <param name="guidCompany">The guidCompany<see cref="string"/></param>
        /// <returns>The <see cref="StorageBasicInfo"/></returns>
        StorageBasicInfo GetCompanyData(string guidCompany);

        /// <summary>
        /// Raised by implementations, presumably after CreateCompanyInADD completes. Subscribers
        /// are held by the implementing object, so a long-lived manager keeps its handlers' targets
        /// alive until they unsubscribe.
        /// </summary>
        event CompanyCreatedEventHandler CompanyCreated;

        /// <summary>
        /// The CreateCompanyInADD
        /// </summary>
        /// <param name="company">The company<see cref="CompaniesData"/></param>
        /// <returns>The <see cref="AddCompanyresponse"/></returns>
        System.Threading.Tasks.Task<IxreNex.Models.ADD.Client.AddCompanyresponse> CreateCompanyInADD(CompaniesData company);

        /// <summary>
        /// The IsSaciRunning
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        bool IsSaciRunning();
    }
}
