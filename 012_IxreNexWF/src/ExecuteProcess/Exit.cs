/*
 * Implements IProcess as an action that closes the Windows Forms application through
 * Application.Exit, then returns a result marked for page reload with no document request type.
 */
namespace IxreNex.WF.ExecuteProcess
{
	using System.Windows.Forms;
	using IxreNex.WF.Entities;
	using IxreNex.WF.Interfaces;

	public class Exit : IProcess
	{
		private WebBrowser _wbrowser;

		public WebBrowser WBrowser
		{
			get { return _wbrowser; }
			set { _wbrowser = value; }
		}


		public ExecuteProcessResult ExecuteAction( string guidCompany )
		{
			var executeProcessResult = new ExecuteProcessResult();
			executeProcessResult.reloadPage = true;
			executeProcessResult.typeDocuments = (int)IxreNex.Models.Platforma.RequestTypeEnum.Nothing;

			Application.Exit();

			return executeProcessResult;
		}
	}
}
