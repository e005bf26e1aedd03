/*
 * Collects CSV file paths and sends each file's text to LibraryPartController.UploadCsvFile. Paths
 * come from a multi-select open dialog or from files dropped onto listBoxFiles, and AddFiles
 * queues each new one in _files and shows it in the list box. Adding any path enables the Import
 * button, which starts disabled. Import copies the queue into an array and uploads the files one
 * by one. A failed file shows its own message and does not stop the rest, and the success message
 * appears only when no file failed.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using TELRERIX.Controllers;

namespace TELRERIX.Forms
{
    public partial class FormUploadLibraryParts : Form
    {
        /// <summary>
        /// Queued paths in the order they were added. AddFiles always adds to this list and to
        /// listBoxFiles together, so both show the same entries. The queue is not cleared after an
        /// import, so pressing Import again sends the same files again.
        /// </summary>
        private readonly List<string> _files;

        public FormUploadLibraryParts()
        {
            InitializeComponent();
            _files = new List<string>();
        }

        private void FormUploadLibraryParts_Load(object sender, EventArgs e)
        {
            // Empties the path queue when the form loads; listBoxFiles is not touched here.
            if (_files != null)
                _files.Clear();
        }

        //https://docs.microsoft.com/en-us/dotnet/api/system.windows.forms.openfiledialog.multiselect?view=netframework-4.8#System_Windows_Forms_OpenFileDialog_Multiselect
        private void BtnOpenFile_Click(object sender, EventArgs e)
        {
            using (var theDialog = new OpenFileDialog())
            {
                theDialog.Multiselect = true;  //this is really the biggie! until you enable it, you can still select more than
                    //-one file, but only the name you typed into the filename box will be returned.
                theDialog.Title = "Select CSV files";
                theDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                theDialog.Filter = "spreadsheet files (*.csv)|*.csv";
                theDialog.FilterIndex = 1;
                theDialog.RestoreDirectory = true;
                // Only OK goes on. Cancelling leaves the queue and the Import button as they were.
                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    string[] selectedFiles = theDialog.FileNames;
                    // Import is enabled only when the dialog returned at least one name.
                    if(selectedFiles.Length > 0)
                    {
                        AddFiles(selectedFiles);
                        btnImportList.Enabled = true;
                    }
                }
            }
        }

        // Import the selected list of CSV part files. 
        private void btnImportList_Click(object sender, EventArgs e)
        {
            //Copy the contents of the files list to local string array

            string[] filesToImport = new string[0];

            // Grows the array by one slot per queued path, so three queued files give lengths 1,
            // 2, then 3. An empty queue gives a zero-length array, which UploadCsvFiles reports as
            // "No files selected."
            foreach(string file in _files){
                 Array.Resize(ref filesToImport, filesToImport.Length + 1);
                 filesToImport[filesToImport.Length - 1] = file;
            }
            UploadCsvFiles(filesToImport);
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
             Close();
        }

        private void listBoxFiles_DragOver(object sender, DragEventArgs e)
        {
            // Shows the copy cursor only for shell file drops; any other data gets None, so it
            // cannot be dropped.
            if(e.Data != null && e.Data.GetDataPresent(DataFormats.FileDrop)){
                e.Effect = DragDropEffects.Copy;
            }else{
                e.Effect = DragDropEffects.None;
            }
        }

        //Get the files that were dropped from the OS onto the files list and store them
        //in a list and display them on the form.
        private void listBoxFiles_DragDrop(object sender, DragEventArgs e)
        {
            // Every dropped path is queued as given. The .csv filter applies only to the open
            // dialog.
            if(e.Data.GetDataPresent(DataFormats.FileDrop)){
                string [] files = (string [])e.Data.GetData(DataFormats.FileDrop);
                AddFiles(files);
                btnImportList.Enabled = true;
            }
        }

        private void AddFiles(string[] files)
        {
            //Add the file to the list if it is not already there
            foreach(string file in files){
                // Find returns null when nothing matches, and IsNullOrEmpty treats that as "not
                // queued yet". The match is exact and case-sensitive. A name repeated within one
                // call is caught, because the first copy is already in _files when the second is
                // checked.
                if(_files.Count <= 0 || string.IsNullOrEmpty(_files.Find( queued => queued == file))){
                    _files.Add(file);
                    listBoxFiles.Items.Add(file);
                }
            }
        }
        private void UploadCsvFiles(string[] files = null)
        {
            if(files == null || files.Length == 0)
            {
                MessageBox.Show("No files selected.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            var failed = false;
            foreach(string file  in files)
            {
                try
                {
                    // Reads the whole file into one string; the controller receives text, not a
                    // path.
                    using(System.IO.StreamReader reader = new System.IO.StreamReader(file))
                    {
                        string data = reader.ReadToEnd();
                        listBoxFiles.Refresh();
                        // A false result marks the run as failed and names the file, then the loop
                        // moves on to the next file.
                        if(!LibraryPartController.UploadCsvFile(data))
                        {
                            failed = true;
                            MessageBox.Show("File import failed.\n" + file + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    // Any exception from opening, reading or the controller call is caught per
                    // file, so the remaining files are still tried.
                    failed = true;
                    MessageBox.Show("Error reading file " + file + ": " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }  
            }
            if (!failed) MessageBox.Show("CSV files uploaded successfully.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
