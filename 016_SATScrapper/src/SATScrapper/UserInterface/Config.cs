/*
 * Declares static config entry points whose shown method bodies contain no statements, so calling
 * them returns immediately.
 */
using System.Windows.Forms;

namespace SATScrapper.UserInterface
{
    class Config
    {
        public static void checkIfExist()
        {
        }

        static void downloadConfig()
        {
        }

        public static async void checkUpdated()
        {

        }


    }
}
