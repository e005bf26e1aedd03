/*
 * Holds application-wide helpers: three folders under the user's roaming application data, created
 * when missing; thin wrappers over RestEndpoints; and a builder that merges several requests'
 * release archives into one zip. The status wrappers turn the endpoint's string result into a
 * bool, where an empty string means success. Downloaded datasheets and bulk archives are written
 * to DownloadsDir, which CheckOrCreateDownloadFolders creates.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using Application = System.Windows.Forms.Application;

namespace TELRERIX.Controllers
{
    internal class Form1Controller
    {
        private static readonly ILog Log =
            LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        // Define paths to some directories where required files will be stored
        public static readonly string DownloadsDir =
            Path.GetFullPath(Path.Combine(Environment
                .GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VelleFen/CADQuest/Downloads"));

        /// <summary>
        /// Like DownloadsDir, Path.GetFullPath turns the combined path into an absolute one and
        /// normalises the forward slashes in its relative part. The value is fixed when the class
        /// is first used.
        /// </summary>
        public static readonly string CsvDir =
            Path.GetFullPath(Path.Combine(Environment
                .GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VelleFen/CADQuest/CSV"));

        public static readonly string FpxDir =
            Path.GetFullPath(Path.Combine(Environment
                .GetFolderPath(Environment.SpecialFolder.ApplicationData),
                "VelleFen/CADQuest/FPX"));

        /// <summary>
        /// Creates whichever of the three folders are missing and leaves existing ones untouched,
        /// so calling it repeatedly does no harm.
        /// </summary>
        public static void CheckOrCreateDownloadFolders()
        {
            CheckOrCreateDownloadsFolder();
            CheckOrCreateCsvFolder();
            CheckOrCreateFpxFolder();
        }

        public static Dictionary<string, string> AuthorizeUser(string authBundle)
        {
            return RestEndpoints.AuthorizeUser(authBundle);
        }

        public static bool RestUpdatePartRequestStatus(int key, int status)
        {
            // Success means the endpoint returned an empty string; any returned text counts as
            // failure.
            return RestEndpoints.UpdatePartRequestSchematicStatus(key, status).Length == 0;

        }

        public static bool RestUpdatePartRequestFootprintStatus(int key, int status)
        {
            return RestEndpoints.UpdatePartRequestFootprintStatus(key, status).Length == 0;
        }

        public static List<Dictionary<string, string>> RestLoadCompanies()
        {
            return RestEndpoints.GetActiveCompanies();
        }

        // get a unique filename for the bulk download
        private static string GetUniqueArchiveName()
        {
            // The archive is named after today's date, with month and day written without leading
            // zeros. If that name is taken, " (1)", " (2)" and so on are tried in turn; if the
            // plain name and " (1)" both exist, the result ends in " (2).zip".
            var date = DateTime.Today.ToString("yyyy-M-d");
            var filenameTemplate = DownloadsDir + "/" + date + " ({0}).zip";
            var uniqueName = DownloadsDir + "/" + date + ".zip";

            int i = 0;
            while (File.Exists(uniqueName))
            {
                i += 1;
                uniqueName = string.Format(filenameTemplate, i);
            }

            return uniqueName;
        }

        /// <summary>
        /// Copies every entry of each request's release archive into one new zip, under a folder
        /// named by the request's customer request id. For example, entry "docs/a.pdf" of a request
        /// with id "X1" becomes "X1/docs/a.pdf".
        /// </summary>
        public static string CombineSelectedZipFiles(List<PartRequestKey> requests)
        {
            string archiveName = GetUniqueArchiveName();
            Log.Info("Building bulk archive file '" + archiveName + "'");
            // FileMode.Create would replace an existing file, but GetUniqueArchiveName has already
            // chosen a name that did not exist.
            using (var fs = new FileStream(archiveName, FileMode.Create))
            {
                using (var bulkArchive = new ZipArchive(fs, ZipArchiveMode.Create))
                {
                    Log.Debug("Zip archive '" + archiveName + "' is open.");
                    foreach (var request in requests)
                    {
                        Log.Debug("Processing part request file " + request.Id);
                        // A missing source file makes this FileStream throw, so the method ends
                        // without returning a name and the partly built archive stays on disk.
                        using (var workingStream = new FileStream(request.RequestReleaseArchivePath, FileMode.Open))
                        {
                            Log.Debug("Opened file stream for '" + request.RequestReleaseArchivePath + "'");
                            using (var zip = new ZipArchive(workingStream))
                            {
                                Log.Debug("Extracting contents of " + request.RequestReleaseArchivePath);
                                foreach (var entry in zip.Entries)
                                {
                                    Log.Debug("Creating entry for " + request.CustomerRequestId + "/" + entry.FullName);
                                    // Entries are copied stream by stream, so names and contents
                                    // carry over but the source entries' timestamps do not.
                                    var bulkEntry = bulkArchive.CreateEntry(request.CustomerRequestId + "/" + entry.FullName);

                                    Log.Debug("Adding $" + entry.FullName + " to the archive.");
                                    using (var bulkEntryStream = bulkEntry.Open())
                                    {
                                        using (var sourceEntryStream = entry.Open())
                                        {
                                            sourceEntryStream.CopyTo(bulkEntryStream);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Log.Info("Bulk archive file '" + archiveName + "' is complete.");
            return archiveName;
        }

        /// <summary>
        /// Checks the cells in column order and returns the text of the first cell whose column is
        /// named "Customer Request No." or "InternalPN". An empty string means the row has neither
        /// column.
        /// </summary>
        public static string GetCustomerReqNumberFromRow(DataGridViewRow row)
        {
            // the original naming of the cells changed, so check if it's the newer format
            var cellNames = new List<string>() { "Customer Request No.", "InternalPN" };
            foreach (DataGridViewCell cell in row.Cells)
            {
                if (cellNames.Contains(cell.OwningColumn.Name))
                {
                    return row.Cells[cell.OwningColumn.Name].Value.ToString();
                }
            }
            return "";
        }

        private static void CheckOrCreateDownloadsFolder()
        {
            if (!Directory.Exists(DownloadsDir))
            {
                Directory.CreateDirectory(DownloadsDir);
            }
        }

        private static void CheckOrCreateCsvFolder()
        {
            if (!Directory.Exists(CsvDir))
            {
                Directory.CreateDirectory(CsvDir);
            }
        }

        private static void CheckOrCreateFpxFolder()
        {
            if (!Directory.Exists(FpxDir))
            {
                Directory.CreateDirectory(FpxDir);
            }
        }
    }
}
