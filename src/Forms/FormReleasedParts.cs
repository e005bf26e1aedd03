/*
 * Fills a grid from the controller's release list and, on Check, asks a controller built from the
 * three folder boxes, row by row, which files each release ZIP lacks and whether they are found
 * locally. Load stores each list item in its row's Tag, which Check reads back. A new controller
 * is made for each action, so Check always uses the folder paths as they read at the moment of the
 * click.
 */
using System;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data.Api;
using log4net;

namespace TELRERIX.Forms;

/// <summary>
///     Lists the requests that have a stored release ZIP and, on Check, shows for each which of
///     footprint, symbol and STEP its ZIP lacks and whether the local library folders hold those.
/// </summary>
public class FormReleasedParts : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormReleasedParts));

    internal readonly TextBox TextBoxFootprintFolder = new() { Width = 400 };
    internal readonly TextBox TextBoxSymbolFolder = new() { Width = 400 };
    internal readonly TextBox TextBoxStepFolder = new() { Width = 400 };
    internal readonly Button ButtonCheck = new() { Text = "Check", AutoSize = true };

    /// <summary>
    /// Read-only for the user; only the Check handler writes the result cells.
    /// </summary>
    internal readonly DataGridView GridReleases = new()
    {
        Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
        RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells
    };

    public FormReleasedParts()
    {
        Text = "Released parts";
        StartPosition = FormStartPosition.CenterParent;
        ShowIcon = false;
        Width = 900;
        Height = 500;

        GridReleases.Columns.Add("Id", "Id");
        GridReleases.Columns.Add("PartNumber", "Part number");
        GridReleases.Columns.Add("Manufacturer", "Manufacturer");
        GridReleases.Columns.Add("FootprintName", "Footprint");
        GridReleases.Columns.Add("SymbolName", "Symbol");
        GridReleases.Columns.Add("MissingFromZip", "Missing from ZIP");
        GridReleases.Columns.Add(new DataGridViewCheckBoxColumn { Name = "FoundLocally", HeaderText = "Found locally" });

        // Three columns: caption, path box and Browse button. AddFolderRow fills rows 0 to 2, so
        // the Check button goes in row 3, under the path boxes.
        var folders = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 3, Padding = new Padding(6) };
        AddFolderRow(folders, "Footprint library:", TextBoxFootprintFolder);
        AddFolderRow(folders, "Symbol library:", TextBoxSymbolFolder);
        AddFolderRow(folders, "STEP library:", TextBoxStepFolder);
        folders.Controls.Add(ButtonCheck, 1, 3);
        ButtonCheck.Click += ButtonCheck_Click;

        // The Fill grid is added before the top-docked panel because WinForms docks the
        // later-added control first. The panel therefore takes its strip at the top and the grid
        // gets the rest instead of lying under it.
        Controls.Add(GridReleases);
        Controls.Add(folders);
        Load += FormReleasedParts_Load;
    }

    private void AddFolderRow(TableLayoutPanel table, string label, TextBox textBox)
    {
        var buttonBrowse = new Button { Text = "Browse...", AutoSize = true };
        buttonBrowse.Click += (_, _) =>
        {
            using var dialog = new FolderBrowserDialog { SelectedPath = textBox.Text };
            if (dialog.ShowDialog(this) == DialogResult.OK) textBox.Text = dialog.SelectedPath;
        };
        // The post-increment gives back the old count, so the first call uses row 0 and each call
        // adds one row.
        var row = table.RowCount++;
        table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
        table.Controls.Add(textBox, 1, row);
        table.Controls.Add(buttonBrowse, 2, row);
    }

    /// <summary>
    /// The controller takes the folder paths as they read now; later edits in the boxes need a new
    /// controller.
    /// </summary>
    private ReleasedRequestsController NewController() =>
        new(TextBoxFootprintFolder.Text, TextBoxSymbolFolder.Text, TextBoxStepFolder.Text);

    private void FormReleasedParts_Load(object sender, EventArgs e)
    {
        var releases = NewController().GetReleaseList();
        // A null result or a null list leaves the grid empty, and Check then has no rows to go
        // through.
        if (releases?.List == null)
        {
            Log.Warn("The release list could not be loaded.");
            return;
        }

        foreach (var item in releases.List)
        {
            var idx = GridReleases.Rows.Add(item.Id, item.PartNumber, item.Manufacturer, item.FootprintName,
                item.SymbolName, "", false);
            GridReleases.Rows[idx].Tag = item;
        }
    }

    private void ButtonCheck_Click(object sender, EventArgs e)
    {
        var controller = NewController();
        foreach (DataGridViewRow row in GridReleases.Rows)
        {
            var item = (ReleaseListItems)row.Tag;
            try
            {
                // The ZIP's entry names feed GetMissingFilenames. The missing names are shown
                // comma-separated, with an empty list giving an empty cell, and are then looked up
                // in the local folders.
                var missing = controller.GetMissingFilenames(controller.GetReleaseZipFilenames(item.Id));
                row.Cells["MissingFromZip"].Value = string.Join(", ", missing);
                row.Cells["FoundLocally"].Value = controller.FindMissingFiles(item, missing);
            }
            catch (Exception ex)
            {
                // A failure marks and logs only this row; the loop goes on with the next one.
                Log.Error($"Checking release {item.Id} failed.", ex);
                row.Cells["MissingFromZip"].Value = "Error: " + ex.Message;
                row.Cells["FoundLocally"].Value = false;
            }
        }
    }
}
