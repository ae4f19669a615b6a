/*
 * Downloads a remote file into a given folder with a web client whose requests time out after 1700
 * ms. The outcome is reported through DownloadedFile, which the completion handler sets once the
 * asynchronous transfer finishes, fails or is cancelled.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Configuration;
using System.Net;
using SyvaTec.Utils.Extensions; 

namespace SyvaTec.Utils
{
    public class FileDownloader
    {
        private bool downloadedFile;

        public bool DownloadedFile 
        { 
            get { return downloadedFile; }
            set { downloadedFile = value; }
        }

        /// <summary>
        /// Reads TempDownloadPath from app settings and returns null when the key is missing;
        /// otherwise the value is passed through AppendCurrentDirectory.
        /// </summary>
        private string DownloadPath
        {
            get {
                string value = ConfigurationManager.AppSettings["TempDownloadPath"];
                if (value == null) return null;
                return value.AppendCurrentDirectory();
            }
        }

        public void DownloadFileAsync(string remoteUri, string fileExtension, string fileName, string path)
        {
            // The target is path/fileName.fileExtension, e.g. path C:/tmp, name data and extension
            // zip give C:/tmp/data.zip.
            string fileToDownload = path + "/" + fileName + "." + fileExtension;

            using (var client = new CustomWebClient())
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    // An existing file counts as downloaded and no request is made, so an earlier
                    // file at that path is kept as is.
                    if (File.Exists(fileToDownload))
                    { DownloadedFile = true; return; }

                    Uri uri = new Uri(remoteUri);

                    client.DownloadFileCompleted += Extract;
                    client.DownloadProgressChanged += ProgessChanged;
                    // The target path is passed as the user state so Extract can delete a partial
                    // file after a failure.
                    client.DownloadFileAsync(uri, fileToDownload, fileToDownload);
                }
                catch (Exception)
                {
                    // Errors such as an invalid URI or a folder that cannot be created end the
                    // call without changing DownloadedFile.
                    return;
                }
            } 
        }

        /// <summary>
        /// Sets the flag only when the download completed without error or cancellation.
        /// </summary>
        private void Extract(object sender, AsyncCompletedEventArgs e)
        {
            // Failure or cancellation clears the flag and removes whatever was written to the
            // target path.
            if (e.Error != null || e.Cancelled)
            {
                DownloadedFile = false;
                string partialFile = e.UserState as string;
                if (partialFile != null && File.Exists(partialFile))
                {
                    File.Delete(partialFile);
                }
                return;
            }
            DownloadedFile = true;
        }

        private void ProgessChanged(object sender, DownloadProgressChangedEventArgs e)
        {

        }

        private class CustomWebClient : WebClient
        {
            protected override WebRequest GetWebRequest(Uri address)
            {
                var Request = base.GetWebRequest(address);

                // The timeout is in milliseconds and applies to each request made by this client.
                Request.Timeout = 1700;
                return Request;
            }
        }
    }
}
