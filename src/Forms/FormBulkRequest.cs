/*
 * Builds a spreadsheet-style grid for entering many part requests at once and sends them as one
 * JSON batch. On load, the request field list from RequestController becomes the grid columns:
 * checkbox, drop-down or text, depending on each field's allowed values. The grid is then given
 * blank rows with default values, and optionally rows filled from a supplied list of dictionaries.
 * Submit turns each row that has text into a dictionary, checks required fields, adds contact and
 * zip-file metadata and posts the whole list. A Zip upload runs on a background thread, and Submit
 * refuses to run until that thread has finished.
 */
using TELRERIX.Controllers;
using TELRERIX.Data;
using log4net;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Web.Helpers;
using Json = System.Web.Helpers.Json;
namespace TELRERIX.Forms
{
    public partial class FormBulkRequest : Form
    {
        /// <summary>
        /// Shared by all instances; used for paste, populate and submission tracing.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(FormBulkRequest));
        private RequestController Controller { get; set; }
        /// <summary>
        /// Field definitions that drive both column creation on load and the name lookup on submit;
        /// a grid column whose name matches no entry is skipped when a row is read.
        /// </summary>
        private List<Data.Api.RequestItem> Items { get; set; }
        /// <summary>
        /// Stops the RowsAdded handler from adding its own extra rows while rows are being added on
        /// purpose. It is false until loading finishes, so the first 25 rows do not start the
        /// automatic growth.
        /// </summary>
        private bool CanAddMoreRows { get; set; }
        /// <summary>
        /// Public URL of the attached zip, set as soon as an upload starts; added to every
        /// submitted row when not empty.
        /// </summary>
        private string ZipUrl { get; set; }
        /// <summary>
        /// Background zip upload; Submit checks IsAlive so a batch is not sent before the file is
        /// on the server.
        /// </summary>
        private Thread UploadThread { get; set; }

        /// <summary>
        /// This stores default inputs to a newly generated row.
        /// </summary>
        private Dictionary<string, string> DefaultValues { get; set; } = new Dictionary<string, string>();
        /// <summary>
        /// Optional rows to pre-fill, one dictionary per row keyed by column name; null when the
        /// parameterless constructor is used.
        /// </summary>
        private readonly List<Dictionary<string, string>> _partsList;

        public FormBulkRequest()
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;

            Controller = new RequestController();
            dataGridView1.CellValueChanged += DataGridView1_CellValueChanged;
        }

        public FormBulkRequest(List<Dictionary<string, string>> parts)
        {
            InitializeComponent();
            StartPosition = FormStartPosition.CenterParent;
            Controller = new RequestController();
            dataGridView1.CellValueChanged += DataGridView1_CellValueChanged;
            _partsList = parts;
        }

        /// <summary>
        /// Column setup must come before AddRows and PopulateGrid, because both write cells by
        /// column name.
        /// </summary>
        private void FormBulkRequest_Load(object sender, EventArgs e)
        {
            Items = Controller.Forms.part;
            foreach (var item in Items)
            {
                if (item.values != null && item.values.Count > 0)
                {
                    // Only a field whose allowed values are exactly YES and NO becomes a checkbox.
                    // Example: values {"YES","NO","N/A"} has three entries, so it becomes a
                    // drop-down instead.
                    if (item.values.Count == 2 && item.values.Contains("YES") && item.values.Contains("NO"))
                    {
                        var col = new DataGridViewCheckBoxColumn(false)
                        {
                            Name = item.dbName,
                            HeaderText = (item.friendlyName ?? item.dbName) + (item.required > 0 ? "*" : "")
                        };
                        dataGridView1.Columns.Add(col);
                    }
                    else
                    {
                        var col = new DataGridViewComboBoxColumn()
                        {
                            DataSource = item.values,
                            Name = item.dbName,
                            HeaderText = (item.friendlyName ?? item.dbName) + (item.required > 0 ? "*" : "")
                        };
                        dataGridView1.Columns.Add(col);
                    }
                }
                else
                {
                    // Plain text column. A field with required > 0 gets "*" after its header, so
                    // friendlyName null, dbName "ptPN", required 1 gives the header "ptPN*".
                    dataGridView1.Columns.Add(item.dbName, (item.friendlyName ?? item.dbName) + (item.required > 0 ? "*" : ""));
                }

                // If two fields share a dbName, only the first default is kept; Add would throw on
                // the duplicate key.
                if (!string.IsNullOrEmpty(item.defaultValue) && !DefaultValues.ContainsKey(item.dbName))
                {
                    DefaultValues.Add(item.dbName, item.defaultValue);
                }
            }
            AddRows(25);
            if (_partsList != null) PopulateGrid();
            CanAddMoreRows = true;
        }

        /// <summary>
        /// Row i of the grid gets the values of the i-th dictionary; keys that are not a field's
        /// dbName, or whose column is missing, are ignored.
        /// </summary>
        private void PopulateGrid()
        {
            if(_partsList.Count <= 0)
            {
                return;
            }

            // One row more than the part count is kept for the grid's trailing new-row entry.
            // Example: 30 parts with RowCount 26 adds 30 - 26 + 1 = 5 rows, giving 31.
            if (dataGridView1.RowCount < _partsList.Count + 1) AddRows(_partsList.Count - dataGridView1.RowCount + 1);
            int curPart = 0;
            foreach(Dictionary<string, string> part in _partsList)
            {
                DataGridViewRow currentRow = dataGridView1.Rows[curPart];
                Log.Info(string.Format("Looping through part #{0}", curPart));
                foreach(var element in part)
                {
                    Log.Info("Part element '" + element.Key + "' is '" + element.Value + "'");
                    foreach(var item in Items)
                    {
                        Log.Info("Item '" + item.dbName + "'. Part element '" + element.Key + "' is '" + element.Value + "'");
                        string value;
                        if(part.TryGetValue(item.dbName, out value) &&  dataGridView1.Columns.Contains(item.dbName))
                        {
                            // "YES" becomes true and "NO" becomes false so checkbox cells get a
                            // bool; any other text is stored as is.
                            currentRow.Cells[item.dbName].Value = value == "NO" || value == "YES" ? (object)(value != "NO") : value;
                        }
                    }
                }
                curPart += 1;
            }
        }

        /// <summary>
        /// Runs when the user starts typing in the grid's trailing new row, and is also called
        /// directly by AddRows. "YES"/"NO" defaults are turned into bools to match the checkbox
        /// columns.
        /// </summary>
        private void SetDefaults(object sender, DataGridViewRowEventArgs e)
        {
            foreach (var kvp in DefaultValues)
            {
                if (kvp.Value == "NO" || kvp.Value == "YES")
                {
                    e.Row.Cells[kvp.Key].Value = kvp.Value != "NO";
                }
                else
                {
                    e.Row.Cells[kvp.Key].Value = kvp.Value;
                }
            }
        }

        /// <summary>
        /// Numbers the row headers from 1, then, when a single row arrives while automatic growth
        /// is allowed, adds 4 more so typing into the last row keeps spare rows below it.
        /// </summary>
        private void DataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            for (var i = e.RowIndex; i < (e.RowCount + e.RowIndex); i++)
            {
                dataGridView1.Rows[i].HeaderCell.Value = (i + 1).ToString();
                dataGridView1.Rows[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }

            if(!CanAddMoreRows) return;
            // AddRows raises RowsAdded again, so the flag is cleared first to stop that inner call
            // from adding another 4.
            CanAddMoreRows = false;
            if (e.RowCount <= 1)
            {
                AddRows(4);
            }
            CanAddMoreRows = true;
        }

        private void DataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// The grid keeps a trailing new-row entry, so Rows.Add inserts before it and the first new
        /// row sits at the old RowCount - 1. Example: RowCount 1 (the new-row entry only),
        /// AddRows(25) fills rows 0 to 24 and sets defaults on indices 1 + i - 1 = i.
        /// </summary>
        private void AddRows(int count)
        {
            var rowIndex = dataGridView1.RowCount;
            dataGridView1.Rows.Add(count);
            for (var i = 0; i < count; i++)
            {
                SetDefaults(this, new DataGridViewRowEventArgs(dataGridView1.Rows[rowIndex + i - 1]));
            }
        }

        private void ButtonAddRows_Click(object sender, EventArgs e)
        {
            // The flag is cleared so adding these five rows does not start the automatic extra
            // four.
            CanAddMoreRows = false;
            AddRows(5);
            CanAddMoreRows = true;
        }

        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void ButtonSubmit_Click(object sender, EventArgs e)
        {
            // The zip URL is already stored on rows before the upload ends, so submitting
            // mid-upload is blocked.
            if (UploadThread != null && UploadThread.IsAlive)
            {
                MessageBox.Show("Zip file is still uploading");
                return;
            }

            var parts = new List<Dictionary<string, string>>();
            // Every grid row is walked, including blank ones; those without text are skipped
            // below.
            foreach (DataGridViewRow row in dataGridView1.Rows)
            {
                var part = new Dictionary<string, string>();
                var valid = true;
                var hasText = false;
                foreach (DataGridViewCell cell in row.Cells)
                {
                    var name = cell.OwningColumn.Name;
                    
                    var item = Items.FirstOrDefault(x => x.dbName == name);
                    if (item == null)
                    {
                        continue;
                    }

                    if (cell is DataGridViewCheckBoxCell)
                    {
                        // Checkbox values go back to the server as YES/NO, or as 1/0 otherwise; an
                        // unset cell (null) converts to false.
                        if (item.values.Contains("YES") && item.values.Contains("NO"))
                        {
                            part.Add(name, Convert.ToBoolean(cell.Value) ? "YES" : "NO");
                        }
                        else
                        {
                            part.Add(name, Convert.ToBoolean(cell.Value) ? "1" : "0");
                        }
                    }
                    else
                    {
                        if (item.required > 0)
                        {
                            if (cell.Value == null || string.IsNullOrEmpty(cell.Value.ToString()))
                            {
                                valid = false;
                            }
                        }

                        // hasText becomes true once any text cell in the row is non-empty. Checkbox
                        // and drop-down values alone do not make a row count as filled.
                        if (cell is DataGridViewTextBoxCell && cell.Value != null && !string.IsNullOrEmpty(cell.Value.ToString()))
                        {
                            hasText = true;
                        }

                        // A value is recorded while no required cell so far has been empty.
                        if(valid)
                        {
                            part.Add(name, cell.Value?.ToString() ?? "");
                        }
                    }
                }

                // A row with only checkboxes or drop-downs set is treated as empty and left out
                // without an error.
                if (!hasText)
                {
                    Log.Warn("Bulk upload submitted with no data elements.");
                    continue;
                }

                if (!valid)
                {
                    // Submission stops at the first row with an empty required cell, and nothing
                    // is sent for any row. Row numbers match the 1-based headers.
                    MessageBox.Show(string.Format("Row {0} does not have all required fields filled out.", dataGridView1.Rows.IndexOf(row) + 1));
                    return;
                }

                part.Add("ContactName",   MainController.UserProfile.Name);
                part.Add("ContactEmail",  MainController.UserProfile.Email);
                part.Add("Company",       FormDesktop.CurrentCompany);
                part.Add("ReqOrigin",     "CADQuest");
                // H gives the hour without a leading zero, in local time.
                part.Add("ReqDate",       DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
                if (!string.IsNullOrEmpty(ZipUrl))
                {
                    part.Add("ZipFileUrl", ZipUrl);
                    // An empty ptD field takes the zip URL as its value.
                    if (part.ContainsKey("ptD") && string.IsNullOrEmpty(part["ptD"]))
                    {
                        part["ptD"] = ZipUrl;
                    }
                }

                // A row with both LogicRequired and FootprintRequired set to NO stops the whole
                // submit.
                if (part.ContainsKey("LogicRequired") &&
                    part.ContainsKey("FootprintRequired") &&
                    part["LogicRequired"] == "NO" &&
                    part["FootprintRequired"] == "NO")
                {
                    MessageBox.Show(
                        string.Format(
                            "Please select either {0} or {1} on row {2}", 
                            Items.FirstOrDefault(x => x.dbName == "LogicRequired")?.friendlyName,
                            Items.FirstOrDefault(x => x.dbName == "FootprintRequired").friendlyName,
                            dataGridView1.Rows.IndexOf(row) + 1));
                    return;
                }

                parts.Add(part); 
            }

            // If no row had text, the method returns with no message and the form stays open.
            if (parts.Count <= 0) return;
            if (RequestController.SubmitBulkRequests(JsonConvert.SerializeObject(parts)))
            {
                // Example: 1 part gives "1 request submitted", 3 parts give "3 requests
                // submitted". The form only closes on success.
                MessageBox.Show(string.Format("{0} request{1} submitted", parts.Count, parts.Count > 1 ? "s" : ""));
                Close();
            }
            else
            {
                MessageBox.Show("There was an error submitting the requests.");
            }
        }

        /// <summary>
        /// Handles Ctrl+V on the grid itself and, through EditingControlShowing, inside the text
        /// box being edited. Clipboard text is split on CRLF and pasted down the current column,
        /// one line per row.
        /// </summary>
        private void DataGridView1_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control || e.KeyCode != Keys.V) return;
            DataGridViewCell cell = dataGridView1.CurrentCell;

            if (!(Clipboard.GetDataObject() is DataObject dataObj)) return;
            if (dataObj.GetDataPresent(DataFormats.Text))
            {
                // The trailing newline is trimmed first so a copied block ending in CRLF does not
                // paste an extra empty row.
                var lines = Regex.Split(dataObj.GetData(DataFormats.Text).ToString().TrimEnd("\r\n".ToCharArray()), "\r\n");
                var rowIndex = cell.RowIndex;
                var colIndex = cell.ColumnIndex;

                // Makes sure enough rows exist below the current cell, plus the new-row entry.
                // Example: current row 24, 4 lines, RowCount 26 gives 24 + 4 + 1 = 29 > 26, so 24
                // + 4 - 26 + 1 = 3 rows are added.
                if(dataGridView1.RowCount < rowIndex + lines.Length + 1) AddRows(rowIndex + lines.Length - dataGridView1.RowCount + 1);
                foreach(var line in lines)
                {
                    dataGridView1.Rows[rowIndex++].Cells[colIndex].Value = line;
                }
            }
            else if (Clipboard.ContainsImage())
            {
                var name = cell.OwningColumn.Name.ToLower();
                if (!name.StartsWith("image")) return;
            }
        }

        /// <summary>
        /// Writes the image as a JPEG to a temp file, posts it under a new GUID file name, deletes
        /// the temp file and returns the public URL built from that name. A null image only logs
        /// and returns an empty string.
        /// </summary>
        private static string UploadImage(Image image)
        {
            if (image == null)
            {
                Log.Error("Service request does not have the image.");
                return string.Empty;
            }

            var tempPath = Path.GetTempFileName();
            var fileName = Guid.NewGuid() + ".jpg";
            image.Save(tempPath, ImageFormat.Jpeg);

            ServicePointManager.Expect100Continue = false;
            Log.InfoFormat("Uploading Image " + fileName);
            HttpIo.HttpPostFile("https://www.parts-library.example/parts/PHP/images/upload/" + fileName, tempPath);
            File.Delete(tempPath);
            Log.InfoFormat("URL: https://www.parts-library.example/cadlibrarian/images/" + fileName);
            return "https://www.parts-library.example/cadlibrarian/images/" + fileName;
        }

        /// <summary>
        /// The grid reuses one text box editing control for all cells, so without the removal each
        /// edit would add another KeyDown handler and a single paste would run several times.
        /// </summary>
        private void DataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (!(e.Control is DataGridViewTextBoxEditingControl dgvTextBox)) return;

            // Removes method before adding one. This avoids bugs of repitition.
            dgvTextBox.KeyDown -= DataGridView1_KeyDown;
            dgvTextBox.KeyDown += DataGridView1_KeyDown;
        }

        private void ButtonAttachZip_Click(object sender, EventArgs e)
        {
            var ofd = new OpenFileDialog
            {
                Filter = "Zip File (*.zip)|*.zip"
            };

            if (ofd.ShowDialog() != DialogResult.OK) return;

            ServicePointManager.Expect100Continue = false;
            Log.InfoFormat("Uploading datasheet " + ofd.FileName);
            // The AppSettings key sets the base site; without it a built-in default is used for
            // both the upload URL and the public URL.
            var site = System.Configuration.ConfigurationManager.AppSettings["PartsLibrarySiteUrl"] ?? "https://www.parts-library.example";
            var url = site + "/parts/PHP/Datasheets/upload/" + ofd.SafeFileName;
            // ZipUrl is set before the upload finishes. It is built from the bare file name, so
            // files with the same name share a URL.
            ZipUrl = site + "/cadlibrarian/Datasheets/" + ofd.SafeFileName;
            ThreadStart operation = () =>
            {
                HttpIo.HttpPostFile(url, ofd.FileName);
            };
            // The two delegates form one multicast ThreadStart, so the completion message runs on
            // the upload thread after the post returns. If the post throws, the message is not
            // shown.
            operation += (() =>
            {
                MessageBox.Show("Zip file upload complete");
            });
            // A background thread does not keep the process alive if the application exits
            // mid-upload.
            UploadThread = new Thread(operation) {IsBackground = true};
            UploadThread.Start();
            MessageBox.Show("Upload Started. You will be notified upon completion");
        }

        /// <summary>
        /// Renumbers all row headers from 1 after data binding, since binding does not go through
        /// the numbering in RowsAdded.
        /// </summary>
        private void DataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (!(sender is DataGridView dgv)) return;
            foreach (DataGridViewRow r in dgv.Rows)
            {
                dgv.Rows[r.Index].HeaderCell.Value = (r.Index + 1).ToString();
            }
        }

        /// <summary>
        /// A right-click on a checkbox cell opens a menu that acts on all selected cells, not just
        /// the one clicked.
        /// </summary>
        private void DataGridView1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right) return;
            var rowIndex = dataGridView1.HitTest(e.X, e.Y).RowIndex;
            if (rowIndex < 0) return;
            var columnIndex = dataGridView1.HitTest(e.X, e.Y).ColumnIndex;
            if (columnIndex < 0) return;
            var cell = dataGridView1.Rows[rowIndex].Cells[columnIndex];
            if (!(cell is DataGridViewCheckBoxCell)) return;


            var menu = new ContextMenu
            {
                MenuItems =
                {
                    new MenuItem("Select", (a, b) =>
                    {
                        ChangeCheckbox(0);
                    }),
                    new MenuItem("Deselect", (a, b) =>
                    {
                        ChangeCheckbox(1);
                    }),
                    new MenuItem("Toggle", (a, b) =>
                    {
                        ChangeCheckbox(2);
                    })
                }
            };

            menu.Show(dataGridView1, new Point(e.X, e.Y));
        }

        /// <summary>
        /// op 0 checks, 1 unchecks and 2 toggles every selected checkbox cell; other selected cells
        /// are left alone. Any other op returns before the selection is cleared.
        /// </summary>
        private void ChangeCheckbox(int op)
        {
            switch (op)
            {
                case 0:
                    foreach (object cell in dataGridView1.SelectedCells)
                    {
                        if (cell is DataGridViewCheckBoxCell cb)
                        {
                            cb.Value = true;
                        }
                    }
                    break;
                case 1:
                    foreach (object cell in dataGridView1.SelectedCells)
                    {
                        if (cell is DataGridViewCheckBoxCell cb)
                        {
                            cb.Value = false;
                        }
                    }
                    break;
                case 2:
                    foreach (object cell in dataGridView1.SelectedCells)
                    {
                        if (cell is DataGridViewCheckBoxCell cb)
                        {
                            // A cell that was never set (null) is treated as unchecked, so
                            // toggling makes it checked.
                            cb.Value = !(cb.Value != null && (bool) cb.Value);
                        }
                    }
                    break;
                default:
                    return;
            }
            // EndEdit commits the changed values.
            dataGridView1.ClearSelection();
            dataGridView1.EndEdit();
        }

        /// <summary>
        /// Attached in the constructors rather than the designer. Only ptPN cells are looked up:
        /// the part number is searched in the library and the cell turns light green on a match and
        /// white otherwise.
        /// </summary>
        private void DataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            Log.Debug(String.Format("Examining cell {0}.", e.ColumnIndex));

            if (dataGridView1.Columns[e.ColumnIndex].Name == "ptPN")
            {
                // Get PN.
                var pn = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString();

                if (pn == string.Empty)
                    return;

                var req = new Dictionary<string, string>
                {
                    {"part-number", pn}
                };

                var results = RestEndpoints.SearchLibrary(Json.Encode(req), 0, 10, 1);
                // A match is any search result text that does not contain "No matches found".
                var isLibraryPart = !results.Contains("No matches found");

                dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.BackColor = isLibraryPart ? Color.LightGreen : Color.White;
            }
        }
    }
}
