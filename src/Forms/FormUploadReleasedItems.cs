/*
 * Uploads the released items for one request ID: an FPX file and a release ZIP, both sent to the
 * server through RestEndpoints. The user picks them with the two Upload buttons or drops files or
 * folders onto the form. UploadFpx and UploadZip record the file name in the shared
 * LibrarianState, show it, tick the matching picture box and set FpxDone or ZipDone; these flags
 * decide when Done is enabled. Dropped folders, or three or more dropped items, are first packed
 * into a temporary ZIP by zipFiles and ZipAddFilesRec. Each handler leaves its outcome in Result
 * for the caller to read.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Compression;
using System.IO;
using TELRERIX.Data;
using TELRERIX.Controllers;
using TELRERIX.Data.Request;
using log4net;

namespace TELRERIX.Forms
{
    /// <summary>
    /// Dialog form to support upload of the released files associated with a partrequest.
    /// </summary>
    public partial class FormUploadReleasedItems : Form
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(FormUploadReleasedItems));
        /// <summary>
        /// Outcome of the last button or drop action. Before any action it holds Ok, the enum's
        /// first value.
        /// </summary>
        public ResultState Result;
        /// <summary>
        /// Kept as a string. The FPX paths run int.Parse on it, so a non-numeric ID throws
        /// FormatException there.
        /// </summary>
        private string RequestId { get; set; }
        private bool FpxDone { get; set; }
        private bool ZipDone { get; set; }
        private bool IsFpxRequired { get; set; }
        private bool IsZipFileRequired { get; set; }
        private LibrarianState LibrarianState { get; set; }

        /// <summary>
        /// The state must not be null, because FootprintRequired is read from it. The ZIP is always
        /// treated as required.
        /// </summary>
        public FormUploadReleasedItems(string requestId, LibrarianState state)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            RequestId = requestId;
            IsZipFileRequired = true;
            IsFpxRequired = state.FootprintRequired;
            LibrarianState = state;
            Log.Debug("FormUploadReleasedItems initialized");
            Log.Debug($"FormUploadReleasedItems FPX button is {IsFpxRequired}");
            Log.Debug($"FormUploadReleasedItems ZipFile button is {IsZipFileRequired}");
        }

        /// <summary>
        /// On first show both flags are still false, so Done keeps its disabled setting from the
        /// designer. DisplayFileNames shows any release file names LibrarianState already holds.
        /// </summary>
        private void FormUploadReleasedItems_Load(object sender, EventArgs e)
        {
            buttonuploadFPX.Enabled = IsFpxRequired;
            buttonuploadZIP.Enabled = IsZipFileRequired;
            if (ZipDone && FpxDone)
            {
                buttonDone.Enabled = true;
            };
            Text = "Upload Released Items for ID: " + RequestId;
            DisplayFileNames();
        }

        /// <summary>
        /// Upload FPX File
        /// </summary>
        private void ButtonUploadFpxClick(object sender, EventArgs e)
        {
            Log.Debug("Processing upload FPX button click event");
            using OpenFileDialog openfile = new OpenFileDialog
            {
                Filter = "FPX File (*.fpx)|*.fpx",
                InitialDirectory = Form1Controller.FpxDir
            };

            // Cancelling sets Result to Cancel and leaves FpxDone as it was.
            if (openfile.ShowDialog() != DialogResult.OK)
            {
                Result = ResultState.Cancel;
            }
            else
            {
                // upload the selected .fpx file
                Log.Info($"Uploading FPX file: {openfile.FileName} ");
                // UploadFpx throws rather than returning false when no file name is given.
                if (!UploadFpx(int.Parse(RequestId), openfile.FileName))
                {
                    Log.Error($"Error encountered while uploading fpx file: '{openfile.FileName}'");
                    Result = ResultState.Error;
                    return;
                }

                FpxDone = true;
                Result = ResultState.Ok;
                // Done is enabled here only if the ZIP has also been uploaded; UploadFpx has
                // already run the same check.
                buttonDone.Enabled = ZipDone;
            }

        }

        private void ButtonUploadZipClick(object sender, EventArgs e)
        {
            //select the .zip file and upload it

            using OpenFileDialog openfile = new OpenFileDialog();
            openfile.Filter = "Zip File (*.zip)|*.zip";

            var result = openfile.ShowDialog(this);
            Log.Info($"The dialog returned: {result}");

            // Only Cancel is tested. Cancelling also clears ZipDone and disables Done, even after
            // an earlier successful ZIP upload.
            if (result == DialogResult.Cancel)
            {
                Result = ResultState.Cancel;
                ZipDone = false;
                buttonDone.Enabled = false;
                return;
            }

            // Zero means success; any other value is the error code from RestEndpoints and is
            // shown in the warning.
            int retVal = UploadZip(openfile.FileName);
            if (retVal != 0)
            {
                string message = $"Error {retVal}. Unable to complete the upload operation."; 
                string caption = "Upload Incomplete";
                MessageBoxButtons button = MessageBoxButtons.OK;
                MessageBox.Show(message, caption, button, MessageBoxIcon.Warning);
                Result = ResultState.Cancel;
            }
            else
            {
                Result = ResultState.Ok;
                ZipDone = true;
                // Done is enabled on ZIP success alone, without checking FpxDone.
                buttonDone.Enabled = true;
            }
            
          
        }

        /// <summary>
        /// The designer sets this button's DialogResult to Cancel, and the Done button's to OK;
        /// ShowDialog returns that value.
        /// </summary>
        private void ButtonCancelClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void ButtonDoneClick(object sender, EventArgs e)
        {
            Close();
        }

        private void FormUploadReleasedItemsDragEnter(object sender, DragEventArgs e)
        {
            // Shows the copy cursor only for file drops. Other data keeps the default None effect
            // and cannot be dropped.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void FormUploadReleasedItems_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] FileList = (string[])e.Data.GetData(DataFormats.FileDrop);

                if (FileList == null || FileList.Length < 1)
                {
                    Result = ResultState.Error;
                    return;
                }

                // A single item is either a folder, which is zipped and uploaded, or a file chosen
                // by its extension.
                if (FileList.Length == 1)
                {
                    //if a folder, make zip file and upload it, result is in FPX folder post-upload which we will
                    //return if that is desired
                    if (Directory.Exists(FileList[0]))
                    {
                        // The temporary ZIP holds the folder's tree under the folder's own name.
                        var zipPath = zipFiles(FileList);
                        Result = UploadZip(zipPath) == 0 ? ResultState.Ok : ResultState.Error;
                        return;
                    }

                    // The extension is lowercased, so ".ZIP" matches ".zip". Any other extension
                    // matches no case: nothing is uploaded and Result is left unchanged.
                    var extension = Path.GetExtension(FileList[0]).ToLower();
                    {
                        switch (extension)
                        {
                            case ".zip":
                                if (UploadZip(FileList[0]) != 0)
                                {
                                    Log.Error($"Error while uploading zip file: '{FileList[0]}'");
                                    Result = ResultState.Error;
                                    return;
                                }

                                break;
                            case ".fpx":
                                if (!UploadFpx(int.Parse(RequestId), FileList[0]))
                                {
                                    Log.Error($"Error while uploading fpx file: '{FileList[0]}'");
                                    Result = ResultState.Error;
                                    return;
                                }

                                break;
                        }
                    }
                }
                else if (FileList.Length == 2)
                {
                    // -1 means "not found". For ["a.fpx", "b.zip"] the checks give fpxIdx 0 and
                    // zipIdx 1. Two .zip files give zipIdx 1 and fpxIdx -1, so nothing is
                    // uploaded.
                    int zipIdx = -1, fpxIdx = -1;
                    if (Path.GetExtension(FileList[0]).ToLower() == ".zip")
                    {
                        zipIdx = 0;
                    }

                    if (Path.GetExtension(FileList[1]).ToLower() == ".zip")
                    {
                        zipIdx = 1;
                    }

                    if (Path.GetExtension(FileList[0])?.ToLower() == ".fpx")
                    {
                        fpxIdx = 0;
                    }

                    if (Path.GetExtension(FileList[1])?.ToLower() == ".fpx")
                    {
                        fpxIdx = 1;
                    }

                    // The FPX goes first, and if it fails the ZIP is not sent.
                    if (fpxIdx >= 0 && zipIdx >= 0)
                    {
                        // this may be clumsy but is the fastest way to get what we need. It'll work for now.
                        if (!UploadFpx(int.Parse(RequestId), FileList[fpxIdx]))
                        {
                            Log.Error("Unable to upload the FPX file.");
                            Result = ResultState.Error;
                            return;
                        }

                        if (UploadZip(FileList[zipIdx]) != 0)
                        {
                            Log.Error("Unable to upload the ZIP file.");
                            Result = ResultState.Error;
                            return;
                        }
                    }
                }
                else
                {
                    // Three or more items, files and folders alike, go into one archive, with any
                    // .fpx files included as ordinary entries.
                    var zipPath = zipFiles(FileList);
                    //user passed in some files, make zip and call upload zip
                    if (UploadZip(zipPath) != 0)
                    {
                        Log.Error("Unable to upload the ZIP file.");
                        Result = ResultState.Error;
                    }
                }
            }
            else
            {
                // Anything that is not a file drop counts as an error.
                Result = ResultState.Error;
            }
        }

        /// <summary>
        /// Uploads the FPX file and adds its details to the part request.
        /// </summary>
        private bool UploadFpx(int requestId, string filename)
        {
            //test for nulls
            if (string.IsNullOrEmpty(filename))
            {
                throw new NullReferenceException("Fpx filename was not specified.");
            }

            Log.Debug($"Update part request details from FPX file: {filename}");
            // The request details are updated from the file before the server upload, so this step
            // stays done even if the upload then fails.
            FpxController.AddFpxFileToRequest(RequestId, filename);

            Log.Info($"Uploading FPX file '{filename}' to the server.");
            // A non-zero return means the upload failed; the state, labels and flags are then left
            // untouched.
            if (RestEndpoints.UploadPartRequestReleaseFpxFile(filename, RequestId) != 0)
            {
                return false;
            }

            // Only the file name is kept: C:\x\part.fpx is stored as part.fpx.
            LibrarianState.FootprintReleaseFile = Path.GetFileName(filename);
            DisplayFileNames();
            MessageBox.Show(this, "FPX file upload complete");

            FpxDone = true;
            pictureBoxfpx.Image = Properties.Resources.base_checkmark_32;

            if (ZipDone && FpxDone)
            {
                buttonDone.Enabled = true;
            }

            return true;

        }


        /// <summary>
        /// After the Zip file is created and selected the upload of file commences
        /// </summary>
        private int UploadZip(string filename)
        {
            // Zero is success; other values are passed back unchanged to the caller.
            var retVal = RestEndpoints.UploadPartRequestReleaseZipFile(filename, RequestId);

            if (retVal != 0)
            {
                Log.Info("The file upload was not successful.");
                return retVal;
            }

            LibrarianState.SchematicReleaseFile = Path.GetFileName(filename);
            labelfnameZIP.Text = Path.GetFileName(filename);
            MessageBox.Show(this, "Zip file upload complete");

            ZipDone = true;
            pictureBoxzip.Image = Properties.Resources.base_checkmark_32;

            if (ZipDone && FpxDone)
            {
                buttonDone.Enabled = true;
            }
            return 0;
        }

        /// <summary>
        /// Adds a folder's contents to the archive with '/'-separated entry names under basePath.
        /// The isRoot pass adds the folder's own files. Each pass then adds the files of every
        /// subfolder and recurses into it with isRoot false, so every file is added exactly once.
        /// </summary>
        static void ZipAddFilesRec(string sDir, string basePath, ZipArchive archive, bool isRoot)
        {
            try
            {
                bool filesFound = false;
                if (isRoot)
                {
                    foreach (string file in Directory.GetFiles(sDir))
                    {
                        archive.CreateEntryFromFile(file, basePath + "/" + Path.GetFileName(file));
                        filesFound = true;
                    }
                    string[] dirs = Directory.GetDirectories(sDir);
                    // A root with no files and exactly one subfolder is skipped: the subfolder
                    // becomes the new root and its name the new base. For example, Rel containing
                    // only Inner/a.txt gives the entry "Inner/a.txt". The collapse repeats while
                    // each level holds just one folder.
                    if(!filesFound && dirs.Length == 1)
                    {
                        ZipAddFilesRec(Path.Combine(sDir, Path.GetFileName(dirs[0])), Path.GetFileName(dirs[0]), archive, true);
                        return;
                    }
                }
                foreach (string dir in Directory.GetDirectories(sDir))
                {
                    string dirPath = basePath + "/" + Path.GetFileName(dir);
                    foreach (string file in Directory.GetFiles(dir))
                    {
                        archive.CreateEntryFromFile(file, dirPath + "/" + Path.GetFileName(file));
                    }

                    ZipAddFilesRec(dir, dirPath, archive, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and thrown on, so no partial archive is uploaded.
                Log.ErrorFormat("Error encountered while build .zip archive. Message is: " + ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Take the given filename array create zip file from them and return the file name
        /// </summary>
        private string zipFiles(string[] files)
        {
            // GetTempPath ends with a directory separator, so plain concatenation gives a valid
            // path, and the GUID makes the name unique.
            string sDir = System.IO.Path.GetTempPath();

            string zipPath = sDir + Guid.NewGuid().ToString() + ".zip";
            using (FileStream zipToOpen = new FileStream(zipPath, FileMode.Create))
            {
                using (ZipArchive archive = new ZipArchive(zipToOpen, ZipArchiveMode.Create))
                {
                    foreach (string file in files)
                    {
                        // Folders keep their tree under their own name, while plain files sit at
                        // the archive root under their file name.
                        if (Directory.Exists(file))
                        {
                            ZipAddFilesRec(file, Path.GetFileName(file), archive, true);
                            continue;
                        }

                        archive.CreateEntryFromFile(file, Path.GetFileName(file));
                    }
                }
            }

            return zipPath;
        }

        /// <summary>
        /// Display the names of application file and image file if selected
        /// </summary>
        private void DisplayFileNames()
        {
            // These show the names stored by UploadFpx and UploadZip, or any names already present
            // in LibrarianState when the dialog opened.
            labelfnameFPX.Text = LibrarianState.FootprintReleaseFile;
            labelfnameZIP.Text = LibrarianState.SchematicReleaseFile;
        }

        public enum ResultState
        {
            Ok,
            Cancel,
            Error
        }
    }
}
