/*
 * Builds a JSON payload with the executing assembly's version, a fixed product label and the
 * supplied URL, then sends it to the frontend under the "openAboutModal" command.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using IxreNex.Common;

namespace IxreNex.WF.Services
{
    /// <summary>
    /// Abre el modal de informacion y envia la version al frontend.
    /// </summary>
    public class AboutService
    {
        private readonly IMainFormContext _context;

        public AboutService(IMainFormContext context)
        {
            _context = context;
        }

        public async Task ShowAboutDataAsync(string url)
        {
            try
            {
                // The version comes from the running assembly's metadata, so it follows the
                // build's assembly version rather than any configured value.
                string appVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                string response = JsonConvert.SerializeObject(new
                {
                    version = appVersion,
                    type = "BriteVex XML en linea+",
                    url = url
                });

                await _context.SendToFrontendAsync("openAboutModal", response);
            }
            catch (Exception ex)
            {
                // Any failure, in reading the version, serializing or sending, is handed to the
                // exception manager, so the modal is not opened and no error reaches the frontend.
                ExceptionManager.ManageException(ex, "ShowAboutDataAsync");
            }
        }
    }
}
