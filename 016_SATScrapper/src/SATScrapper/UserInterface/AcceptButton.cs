/*
 * Defines a panel subclass whose only customization is a blue background set at construction.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SATScrapper.UserInterface
{
    class AcceptButton: Panel
    {
        public AcceptButton()
        {
            this.BackColor = System.Drawing.Color.Blue;

        }
    }
}
