/*
 * Declares the delegate signature that handlers must match: a sender object plus a
 * CompanyAddedEventArgs.
 */
namespace IxreNex.WF.Services
{
    public delegate void CompanyAddedEventHandler(object sender, CompanyAddedEventArgs e);
}
