/*
 * Sends certificate-based download requests to the CFDI download platform, checks the status of
 * earlier requests, and fetches a finished request's packages. Every public method runs its work
 * through BaseService.Execute, which fills CfdiDownloadParameter first; the lambda then adds the
 * certificate paths and password where needed and builds a Client from that parameter. Each client
 * call runs on a pool thread and is waited on synchronously. The download methods save each
 * returned URL into a unique temporary folder, unzip the document packages into the destination,
 * merge every JSON metadata list into one result, and then try to remove the folder.
 */
using System;
using IxreNex.SATWebServices.Config;
using IxreNex.SATWebServices.Entities.Streams;
using IxreNex.SATWebServices.Factories;
using IxreNex.SATWebServices.Interfaces;
using IxreNex.SATWebServices.Parsers;
using System.IO;
using SyvaTec.Storage.DataAccess;
using System.Runtime.Remoting.Messaging;
using IxreNex.Schemas.SATWebService;
using System.Linq;
using System.Collections.Generic;
using IxreNex.SATWebServices.Entities.Dto;
using IxreNex.SATWS.CfdiDownload.Models;
using Newtonsoft.Json;
using SyvaTec.Utils;
using System.Threading.Tasks;
using AutoMapper.QueryableExtensions;
using Quartz.Impl;
using Quartz;
using IxreNex.SATWebServices.PoolingManager;
using IxreNex.SATWebServices.Entities.Request;
using IxreNex.SATWebServices.Entities.Status;

using IxreNex.SATWS.CfdiDownload;
using IxreNex.SATWebServices.Entities;


namespace IxreNex.SATWebServices.Services
{
    public class CFDISATPlatformService : BaseService, ISendDownloadRequest
    {
        public CFDISATPlatformService()
        {
            // Runs on every construction, so it has already run when GetStatus relies on ProjectTo
            // to produce StatusResponseItem.
            MapConfig.Initialize();
        }

        public string SendCertificateRequest(RequestServiceParameters request)
        {
            // Returns the request id as GUID text; if the client call throws, Wait raises an
            // AggregateException, which Execute passes on to the caller.
            return this.Execute(() =>
            {
                CfdiDownloadParameter.PathCert = request.PathCert;
                CfdiDownloadParameter.PathKey = request.PathKey;
                CfdiDownloadParameter.Password = request.Password;
                var client = new IxreNex.SATWS.CfdiDownload.Client(CfdiDownloadParameter);
                // Assigned inside the task; the Wait below guarantees the assignment has finished
                // before the value is returned.
                var idRequest = Guid.Empty;

                System.Threading.Tasks.Task.Run(() =>
                {
                    idRequest = client.SendRequest(new IxreNex.SATWS.CfdiDownload.CfdiRequestConfig
                    {
                        EndDate = request.EndDate,
                        StartDate = request.StartDate,
                        TypeRequest = request.TypeRequest
                    });
                }).Wait();

                return idRequest.ToString();
            }, request);
        }

        public IEnumerable<StatusResponseItem> GetStatus(StatusRequest request)
        {
            return Execute(() =>
            {
                var client = new IxreNex.SATWS.CfdiDownload.Client(CfdiDownloadParameter);

                List<GetStatusResultDto> result = null;

                Task.Run(() =>
                {
                    result = client.GetStatusOfCollection(request.RequestIDs);
                }).Wait();

                // A null client result makes the method return null rather than an empty list;
                // otherwise each GetStatusResultDto is projected to StatusResponseItem through the
                // AutoMapper configuration.
                return result?.AsQueryable().ProjectTo<StatusResponseItem>().ToList();

            }, request);
        }

        public List<Metadata> SendDownloadRequest(CfdiDownloadDto request, Action<long> refreshAction)
        {
            return Execute(() =>
            {
                CfdiDownloadParameter.Password = request.Password;
                CfdiDownloadParameter.PathCert = request.Certpath;
                CfdiDownloadParameter.PathKey = request.Keypath;
                var client = new IxreNex.SATWS.CfdiDownload.Client(CfdiDownloadParameter);
                // Replaced by the client's list of package URLs for the request id; an IdRequest
                // that is not a valid GUID makes Guid.Parse throw before any download starts.
                var response = new List<string>();
                Task.Run(() =>
                {
                    response = client.GetInfoRequest(Guid.Parse(request.IdRequest));
                }).Wait();

                var result = new List<Metadata>();
                List<string> files = new List<string>();
                // A fresh GUID folder under TempPath keeps files from separate calls that share
                // TempPath apart.
                string randomFolder = Guid.NewGuid().ToString();
                string tempPathRandom = System.IO.Path.Combine(request.TempPath, randomFolder);
                var numbertag = 1;
                
                foreach (string url in response)
                {
                    // For example, if the third URL contains .zip, its tag becomes documents__3
                    // (two underscores) and the path tempPath\documents__3.zip is recorded; a
                    // .json URL becomes metadata_3. A URL matching neither is still downloaded,
                    // with an empty extension, but its path is not recorded, so it is neither
                    // unpacked nor read.
                    var tag = $"<tag>_{numbertag}";
                    var extension = string.Empty;

                    if (url.Contains(".json"))
                    {
                        tag = tag.Replace("<tag>", "metadata");
                        extension = "json";
                        // The recorded path assumes the download lands at folder\tag.extension;
                        // the unzip and JSON steps below open exactly these paths.
                        files.Add($"{tempPathRandom}\\{tag}.{extension}");
                    }

                    if (url.Contains(".zip"))
                    {
                        tag = tag.Replace("<tag>", "documents_");
                        extension = "zip";
                        files.Add($"{tempPathRandom}\\{tag}.{extension}");
                    }

                    var fileDownloader = new FileDownloader();

                    // The downloader is the only place refreshAction is used in this method.
                    fileDownloader.DownloadFile(url, extension, tag, tempPathRandom,refreshAction);

                    numbertag++;
                }

                // All zips are unpacked into DestPath before any JSON is read; only the JSON files
                // contribute to the returned list.
                var listZips = files.Where(p => p.Contains(".zip"));

                foreach (var zip in listZips)
                {
                    Zip.UnzipAndMove(zip, request.DestPath, 0);
                }

                var listJson = files.Where(p => p.Contains(".json"));

                foreach (var file in listJson)
                {
                    var bytesFile = System.IO.File.ReadAllBytes(file);
                    var jsonString = System.Text.Encoding.UTF8.GetString(bytesFile);
                    // Each metadata file is decoded as UTF-8 and must hold a JSON array of
                    // Metadata; a file holding only null would make AddRange throw an
                    // ArgumentNullException.
                    var listJsonCfdis = JsonConvert.DeserializeObject<List<Metadata>>(jsonString);

                    result.AddRange(listJsonCfdis);
                }

                try
                {
                    // Cleanup errors are swallowed, so a folder that is locked or missing does not
                    // discard the result that has already been built.
                    System.IO.Directory.Delete(tempPathRandom, true);
                }
                catch (Exception ex)
                {
                }

                return result;

            }, request);
        }

        /// <summary>
        /// Same steps as SendDownloadRequest, but with no progress callback;
        /// the method itself runs synchronously.
        /// </summary>
        public List<Metadata> SendDownloadRequestAsync(CfdiDownloadDto request)
        {
            return Execute(() =>
            {
                CfdiDownloadParameter.Password = request.Password;
                CfdiDownloadParameter.PathCert = request.Certpath;
                CfdiDownloadParameter.PathKey = request.Keypath;
                var client = new IxreNex.SATWS.CfdiDownload.Client(CfdiDownloadParameter);
                var response = new List<string>();
                Task.Run(() =>
                {
                    // Like the other methods, the client call is waited on synchronously.
                    response = client.GetInfoRequest(Guid.Parse(request.IdRequest));
                }).Wait();

                var result = new List<Metadata>();
                List<string> files = new List<string>();
                string randomFolder = Guid.NewGuid().ToString();
                string tempPathRandom = System.IO.Path.Combine(request.TempPath, randomFolder);
                var numbertag = 1;

                foreach (string url in response)
                {
                    var tag = $"<tag>_{numbertag}";
                    var extension = string.Empty;

                    if (url.Contains(".json"))
                    {
                        tag = tag.Replace("<tag>", "metadata");
                        extension = "json";
                        files.Add($"{tempPathRandom}\\{tag}.{extension}");
                    }

                    if (url.Contains(".zip"))
                    {
                        tag = tag.Replace("<tag>", "documents_");
                        extension = "zip";
                        files.Add($"{tempPathRandom}\\{tag}.{extension}");
                    }

                    var fileDownloader = new FileDownloader();

                    // A no-op callback takes the place of refreshAction, so any progress values
                    // are discarded.
                    fileDownloader.DownloadFile(url, extension, tag, tempPathRandom, _ => { });

                    numbertag++;
                }

                var listZips = files.Where(p => p.Contains(".zip"));

                foreach (var zip in listZips)
                {
                    Zip.UnzipAndMove(zip, request.DestPath, 0);
                }

                var listJson = files.Where(p => p.Contains(".json"));

                foreach (var file in listJson)
                {
                    var bytesFile = System.IO.File.ReadAllBytes(file);
                    var jsonString = System.Text.Encoding.UTF8.GetString(bytesFile);
                    var listJsonCfdis = JsonConvert.DeserializeObject<List<Metadata>>(jsonString);

                    result.AddRange(listJsonCfdis);
                }

                try
                {
                    // The same recursive delete as in SendDownloadRequest; its errors are
                    // swallowed in the same way.
                    System.IO.Directory.Delete(tempPathRandom, true);
                }
                catch (Exception ex)
                {
                }

                return result;

            }, request);
        }
    }
}
