/*
 * Declares the callback signature used for new-company-added notifications and their event
 * arguments.
 */
namespace IxreNex.WF.ExecuteProcess.CompaniesServices
{
    public delegate void NewCompanyAddedEventHandler(object sender, NewCompanyAddedEventArgs e);
}
