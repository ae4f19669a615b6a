/*
 * Declares the delegate type behind IADDManager's CompanyCreated event.
 */
namespace IxreNex.ADD
{
   public delegate void CompanyCreatedEventHandler(object sender, CompanyCreatedEventArgs e);
}
