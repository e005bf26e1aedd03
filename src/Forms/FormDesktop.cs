/*
 * Builds the main window around a grid of part requests. The filter controls feed RefreshGrid,
 * which fetches the timekeeping or status table, passes it through
 * PreparePartsRequestDataGridSource, binds it and sorts it by Priority; the company filter travels
 * through the static CurrentCompany. Selection changes drive UpdateLibrarianButtons, which labels
 * the Symbol and Footprint buttons with the single action allowed, and their click handlers read
 * that label back. Most menu commands act on the selected row and then call RefreshGrid.
 * MainController.UserProfile must be set before construction, and LoggedOut tells the caller why
 * the window closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using TELRERIX.Data.Request;
using log4net;

namespace TELRERIX.Forms;

/// <summary>
///     The main window: the part requests in a grid with their filters, and the menus.
/// </summary>
public class FormDesktop : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormDesktop));

    /// <summary>
    ///     The company whose requests are shown, or "All"; new requests are made for it.
    /// </summary>
    public static string CurrentCompany { get; set; } = "All";

    /// <summary>
    /// Display names of the columns whose non-empty text is handed to ShortFormDateFormat when the
    /// cell is drawn.
    /// </summary>
    private static readonly string[] DateColumns =
        { "Request Date", "SYM Stat Date", "SYM Delivery", "FP Stat Date", "FP Delivery" };

    /// <summary>
    /// Several rows can be selected for the bulk and download commands, while the single-request
    /// commands need exactly one.
    /// </summary>
    internal readonly DataGridView GridRequests = new()
    {
        Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
        SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = true
    };

    internal readonly CheckBox CheckBoxOpenOnly = new() { Text = "Open requests only", Checked = true, AutoSize = true };
    internal readonly CheckBox CheckBoxTimekeeping = new() { Text = "Timekeeping", AutoSize = true };
    internal readonly ComboBox ComboBoxPriority = new() { DropDownStyle = ComboBoxStyle.DropDownList };
    internal readonly ComboBox ComboBoxCompany = new() { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
    internal readonly Button ButtonSymbol = new() { Text = "Symbol", AutoSize = true, Enabled = false };
    internal readonly Button ButtonFootprint = new() { Text = "Footprint", AutoSize = true, Enabled = false };
    /// <summary>
    /// Kept in a field so UpdateLibrarianButtons can enable it for each selection.
    /// </summary>
    private readonly ToolStripMenuItem _menuSkeletonFpx = new("Create skeleton FPX");

    /// <summary>
    ///     Set when the user logs out, so that Program shows the login again.
    /// </summary>
    public bool LoggedOut { get; private set; }

    public FormDesktop()
    {
        Text = $"TELRERIX - {MainController.UserProfile.Name} ({MainController.UserProfile.Company.Name})";
        Size = new Size(1200, 700);
        StartPosition = FormStartPosition.CenterScreen;

        var buttonRefresh = new Button { Text = "Refresh", AutoSize = true };
        buttonRefresh.Click += (_, _) => RefreshGrid();
        var filters = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) };
        filters.Controls.AddRange(new Control[]
        {
            CheckBoxOpenOnly, new Label { Text = "Priority:", AutoSize = true, Margin = new Padding(10, 6, 0, 0) },
            ComboBoxPriority, new Label { Text = "Company:", AutoSize = true, Margin = new Padding(10, 6, 0, 0) },
            ComboBoxCompany, CheckBoxTimekeeping, buttonRefresh, ButtonSymbol, ButtonFootprint
        });

        // The fill control is added first. WinForms lays out docked controls starting from the
        // last one added, so the menu takes the top edge, the filter bar goes under it and the
        // grid fills the rest.
        Controls.Add(GridRequests);
        Controls.Add(filters);
        var menu = BuildMenu();
        Controls.Add(menu);
        MainMenuStrip = menu;

        ComboBoxPriority.Items.Add("All");
        // The choices are "All" followed by the keys of OrderPriority; index 0 starts every view
        // at "All".
        ComboBoxPriority.Items.AddRange(new RequestPriority().OrderPriority.Keys.Cast<object>().ToArray());
        ComboBoxPriority.SelectedIndex = 0;

        // The service company's staff, librarians among them, work every company's requests.
        var chooseCompany = MainController.UserProfile.IsAdminUser || MainController.UserProfile.IsCysavexUser ||
                            MainController.UserProfile.IsLibrarian || MainController.UserProfile.IsCadpartsUser;
        if (chooseCompany)
        {
            ComboBoxCompany.Items.Add("All");
            // A null company list leaves only "All"; each entry contributes its "companyName"
            // value.
            ComboBoxCompany.Items.AddRange((Form1Controller.RestLoadCompanies() ?? new List<Dictionary<string, string>>())
                .Select(c => (object)c["companyName"]).ToArray());
        }
        else
        {
            // Other users see only their own company, and the box is disabled below.
            ComboBoxCompany.Items.Add(MainController.UserProfile.Company.Name);
        }

        ComboBoxCompany.Enabled = chooseCompany;
        ComboBoxCompany.SelectedIndex = 0;
        // Set here because the SelectedIndexChanged handler that keeps it in step is only attached
        // further down.
        CurrentCompany = ComboBoxCompany.Text;

        // Handlers are attached after the initial selections, so setting SelectedIndex above does
        // not load the grid; the first load waits for the Load event.
        CheckBoxOpenOnly.CheckedChanged += (_, _) => RefreshGrid();
        CheckBoxTimekeeping.CheckedChanged += (_, _) => RefreshGrid();
        ComboBoxPriority.SelectedIndexChanged += (_, _) => RefreshGrid();
        ComboBoxCompany.SelectedIndexChanged += (_, _) =>
        {
            // Updated before RefreshGrid because RefreshGrid reads the static property, not the
            // combo box.
            CurrentCompany = ComboBoxCompany.Text;
            RefreshGrid();
        };
        GridRequests.CellFormatting += GridRequests_CellFormatting;
        GridRequests.SelectionChanged += (_, _) => UpdateLibrarianButtons();
        GridRequests.CellDoubleClick += GridRequests_CellDoubleClick;
        ButtonSymbol.Click += ButtonSymbol_Click;
        ButtonFootprint.Click += ButtonFootprint_Click;
        Load += (_, _) => RefreshGrid();
    }

    private MenuStrip BuildMenu()
    {
        // The Admin menu is built for every user and shown only to administrators.
        var isAdmin = MainController.UserProfile.IsAdminUser;
        var file = new ToolStripMenuItem("File");
        file.DropDownItems.Add("Refresh", null, (_, _) => RefreshGrid());
        file.DropDownItems.Add("Change password...", null, (_, _) =>
            UserAccountController.ChangePasswordDialog(MainController.UserProfile.Id, MainController.UserProfile.AccountName));
        file.DropDownItems.Add("Log out", null, (_, _) => LogOut());
        file.DropDownItems.Add("Exit", null, (_, _) => Close());

        var requests = new ToolStripMenuItem("Requests");
        requests.DropDownItems.Add("New request...", null, (_, _) => NewRequest(null));
        requests.DropDownItems.Add("New request from selected...", null, (_, _) => NewRequestFromSelected());
        requests.DropDownItems.Add("Bulk request...", null, (_, _) => ShowAndRefresh(new FormBulkRequest()));
        requests.DropDownItems.Add("Bulk request from selected...", null, (_, _) => BulkRequestFromSelected());
        requests.DropDownItems.Add("Edit request...", null, (_, _) => WithSelectedId(id => ShowAndRefresh(new FormPartRequestEdit(id))));
        requests.DropDownItems.Add("Update status...", null, (_, _) =>
        {
            // The controller is given the grid itself, and the grid is reloaded whatever it did.
            DesktopController.ProcessStageUpdate(GridRequests);
            RefreshGrid();
        });
        requests.DropDownItems.Add(new ToolStripSeparator());
        // Attached once here; whether the item can be clicked is set by UpdateLibrarianButtons.
        _menuSkeletonFpx.Click += (_, _) => FpxController.ConvertPartToFpxFile(GridRequests);
        requests.DropDownItems.Add(_menuSkeletonFpx);
        requests.DropDownItems.Add("Upload release files...", null, (_, _) => WithSelectedId(id =>
        {
            FormRequestViewEditController.AddReleaseItems(id.ToString(), new LibrarianState(id));
            RefreshGrid();
        }));
        // Saves to DownloadsDir under a name built from the id, so id 42 gives Release_42.zip; the
        // returned bool picks the message.
        requests.DropDownItems.Add("Download release ZIP", null, (_, _) => WithSelectedId(id =>
            ReportDownload(FormRequestViewEditController.GetReleasedZipFile(id.ToString()),
                Path.Combine(Form1Controller.DownloadsDir, "Release_" + id + ".zip"))));
        // Works like the ZIP download, but saves into FpxDir with an .fpx name.
        requests.DropDownItems.Add("Download release FPX", null, (_, _) => WithSelectedId(id =>
            ReportDownload(FormRequestViewEditController.GetReleasedFpxFile(id.ToString()),
                Path.Combine(Form1Controller.FpxDir, "Release_" + id + ".fpx"))));
        requests.DropDownItems.Add("Download selected releases...", null, (_, _) => DownloadSelectedReleases());

        var library = new ToolStripMenuItem("Library");
        library.DropDownItems.Add("Import parts from CSV...", null, (_, _) => new FormUploadLibraryParts().ShowDialog(this));
        library.DropDownItems.Add("Add parts from FPX file...", null, (_, _) => AddPartsFromFpxFile());
        library.DropDownItems.Add("Check released parts...", null, (_, _) => new FormReleasedParts().ShowDialog(this));

        var admin = new ToolStripMenuItem("Admin") { Visible = isAdmin };
        admin.DropDownItems.Add("Users...", null, (_, _) => new FormUserProfileAdmin().ShowDialog(this));
        admin.DropDownItems.Add("Companies...", null, (_, _) => new FormCompaniesAdmin().ShowDialog(this));
        admin.DropDownItems.Add("Manufacturers...", null, (_, _) => new FormManufacturers().ShowDialog(this));

        var menu = new MenuStrip();
        menu.Items.AddRange(new ToolStripItem[] { file, requests, library, admin });
        return menu;
    }

    /// <summary>
    ///     Loads the requests that the filters select; the timekeeping view adds the hours spent.
    /// </summary>
    public void RefreshGrid()
    {
        // The filters go to the API as text: "1" for open requests only, else "0", plus the
        // priority combo's text, "All" included.
        var active = CheckBoxOpenOnly.Checked ? "1" : "0";
        var priority = ComboBoxPriority.Text;
        var table = CheckBoxTimekeeping.Checked
            ? GridController.GetTableDataWithTimekeeping(active, priority, CurrentCompany)
            : GridController.GetRequestStatusTableData(active, priority, CurrentCompany);
        // Either table is passed through PreparePartsRequestDataGridSource with the
        // server-key-to-display-name map before binding, which is why the other methods look
        // columns up by display name.
        table = GridController.PreparePartsRequestDataGridSource(table, DesktopController.PartReqColConverterInverted);
        GridRequests.DataSource = table;
        // Sorting needs a bound table with a Priority column; otherwise the rows keep the order
        // the API gave.
        if (table != null && GridRequests.Columns.Contains("Priority"))
        {
            GridRequests.Sort(GridRequests.Columns["Priority"], ListSortDirection.Ascending);
        }

        // Binding a new table can change the selection, so the librarian buttons are worked out
        // again.
        UpdateLibrarianButtons();
    }

    private void GridRequests_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
    {
        // Only the listed date columns holding a non-empty string are handed to
        // ShortFormDateFormat; every other cell keeps its value.
        if (DateColumns.Contains(GridRequests.Columns[e.ColumnIndex].Name) && e.Value is string value && value.Length > 0)
        {
            DesktopController.ShortFormDateFormat(e);
        }
    }

    /// <summary>
    /// Null unless exactly one row is selected, so a multi-row selection counts as none for the
    /// single-request commands.
    /// </summary>
    private DataGridViewRow SelectedRow => GridRequests.SelectedRows.Count == 1 ? GridRequests.SelectedRows[0] : null;

    private static int RowId(DataGridViewRow row)
    {
        // Parses the Id cell's text; every single-request command takes its id from here.
        return int.Parse(row.Cells["Id"].Value.ToString());
    }

    private void WithSelectedId(Action<int> action)
    {
        // Shows a prompt and runs nothing unless exactly one row is selected.
        if (SelectedRow == null)
        {
            MessageBox.Show("Please select a single request and try again.", "No request selected", MessageBoxButtons.OK);
            return;
        }

        action(RowId(SelectedRow));
    }

    private void ShowAndRefresh(Form form)
    {
        // The grid is reloaded however the dialog was closed.
        form.ShowDialog(this);
        RefreshGrid();
    }

    private string CellText(DataGridViewRow row, string columnName)
    {
        // Returns empty text both when the column is missing from the current table and when the
        // cell is null.
        return GridRequests.Columns.Contains(columnName) ? row.Cells[columnName].Value?.ToString() ?? "" : "";
    }

    /// <summary>
    ///     The column that shows a server key: its display name, else the key itself.
    /// </summary>
    private static string ColumnName(string dbName)
    {
        return DesktopController.PartReqColConverterInverted.TryGetValue(dbName, out var name) ? name : dbName;
    }

    private void NewRequest(Dictionary<string, string> payload)
    {
        // A null payload opens an empty request form, while a dictionary pre-fills it.
        PartRequestFormController.ProcessPartRequestFormResults(payload);
        RefreshGrid();
    }

    private void NewRequestFromSelected()
    {
        var row = SelectedRow;
        // Without a single selected row the command falls back to an empty request.
        if (row == null)
        {
            NewRequest(null);
            return;
        }

        // Each server key is turned into its display column before the cell is read.
        NewRequest(new Dictionary<string, string>
        {
            { "Manufacturer", CellText(row, ColumnName("ptM")) },
            { "PartNumber", CellText(row, ColumnName("ptPN")) },
            { "PartDescription", CellText(row, ColumnName("ptLD")) },
            { "CaseCode", CellText(row, ColumnName("ptCC")) },
            { "DatasheetUrl", CellText(row, ColumnName("ptD")) }
        });
    }

    private void BulkRequestFromSelected()
    {
        // Each selected row becomes one dictionary keyed by the part form's server names, holding
        // only the fields whose display column is in the grid; no selection gives an empty list.
        var fields = new RequestController().Forms.part;
        // SelectedRows need not be in grid order, so sorting by Index passes the parts in the
        // order they appear.
        var parts = GridRequests.SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index)
            .Select(row => fields.Where(f => GridRequests.Columns.Contains(ColumnName(f.dbName)))
                .ToDictionary(f => f.dbName, f => CellText(row, ColumnName(f.dbName))))
            .ToList();
        ShowAndRefresh(new FormBulkRequest(parts));
    }

    private void GridRequests_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
        // Double-clicks on a column header report row -1 and are ignored.
        if (e.RowIndex < 0) return;
        var row = GridRequests.Rows[e.RowIndex];
        var items = GridRequests.Columns.Cast<DataGridViewColumn>().Select(column => new RequestItem
        {
            dbName = DesktopController.PartReqColConverterInverted.FirstOrDefault(kv => kv.Value == column.Name).Key ?? column.Name,
            friendlyName = column.Name,
            Value = row.Cells[column.Index].Value?.ToString() ?? ""
        }).ToList();
        // Only administrators and users with IsCysavexUser may edit in the view.
        var canEdit = MainController.UserProfile.IsAdminUser || MainController.UserProfile.IsCysavexUser;
        // The form is disposed when the method ends, after DidUpdate has been read, and the grid
        // is reloaded only when the view reports a change.
        using var form = new FormRequestViewEdit(items, canEdit, new LibrarianState(RowId(row)));
        form.ShowDialog(this);
        if (form.DidUpdate) RefreshGrid();
    }

    /// <summary>
    ///     Labels the Symbol and Footprint buttons with what the selected request's state allows.
    /// </summary>
    private void UpdateLibrarianButtons()
    {
        var row = SelectedRow;
        // The skeleton FPX command is enabled only for a single selected row that
        // IsSkeletonFpxRequired accepts.
        _menuSkeletonFpx.Enabled = row != null && MainController.IsSkeletonFpxRequired(row);
        var profile = MainController.UserProfile;
        var isAdmin = profile.IsAdminUser;
        // The librarian work belongs to the roles that may upload the release files.
        var state = row != null && (isAdmin || profile.IsCadpartsUser || profile.IsLibrarian) ? new LibrarianState(RowId(row)) : null;
        // Each button gets three flags: checked out, release allowed and check out allowed.
        // Release also needs an administrator, a required component and the QC OK status.
        SetLibrarianButton(ButtonSymbol, "Symbol", state, state != null && DesktopController.IsSchematicCheckedOut(state),
            state != null && isAdmin && state.SchematicRequired && state.SchematicStatus == RequestStatusCodes.StatusQcOk,
            state != null && DesktopController.LibrarianCanCheckOutSchematic(state));
        SetLibrarianButton(ButtonFootprint, "Footprint", state, state != null && DesktopController.IsFootprintCheckedOut(state),
            state != null && isAdmin && state.FootprintRequired && state.FootprintStatus == RequestStatusCodes.StatusQcOk,
            state != null && DesktopController.LibrarianCanCheckOutFootprint(state));
    }

    private static void SetLibrarianButton(Button button, string component, LibrarianState state, bool checkIn,
        bool release, bool checkOut)
    {
        // Check In takes precedence over Release, which takes precedence over Check Out; a
        // checked-out symbol that could also be released shows "Symbol Check In".
        var action = checkIn ? "Check In" : release ? "Release" : checkOut ? "Check Out" : null;
        button.Enabled = state != null && action != null;
        // The action is appended after a space, and the click handlers strip the component prefix
        // to get it back.
        button.Text = action == null ? component : $"{component} {action}";
    }

    private void ButtonSymbol_Click(object sender, EventArgs e)
    {
        // Removing "Symbol " from the label leaves the action, so "Symbol Release" gives
        // "Release". This relies on the button being enabled only when an action was appended.
        WithSelectedId(id => ReportLibrarianEvent(
            DesktopController.ProcessSchematicLibrarianEvent(id, ButtonSymbol.Text.Substring("Symbol ".Length))));
    }

    private void ButtonFootprint_Click(object sender, EventArgs e)
    {
        WithSelectedId(id => ReportLibrarianEvent(
            DesktopController.ProcessFootprintLibrarianEvent(id, ButtonFootprint.Text.Substring("Footprint ".Length), SelectedRow)));
    }

    private void ReportLibrarianEvent(DesktopController.DesktopErrors result)
    {
        // Results not listed here, success among them, show no message, and the grid is reloaded
        // in every case.
        var message = result switch
        {
            DesktopController.DesktopErrors.LibrarianMismatch => "The component is checked out by another librarian.",
            DesktopController.DesktopErrors.ApiError => "The API did not accept the change.",
            DesktopController.DesktopErrors.ArtifactFailure => "The release files were not uploaded.",
            DesktopController.DesktopErrors.UnknownButtonLabel => "The action is not known.",
            DesktopController.DesktopErrors.FpxFileConversion => "The FPX file could not be written.",
            _ => null
        };
        if (message != null) MessageBox.Show(message, "Librarian", MessageBoxButtons.OK);
        RefreshGrid();
    }

    private static void ReportDownload(bool downloaded, string path)
    {
        MessageBox.Show(downloaded ? $"The release was saved to {path}." : "There is no release file for this request.",
            "Download release", MessageBoxButtons.OK);
    }

    private void DownloadSelectedReleases()
    {
        var keys = new List<PartRequestKey>();
        // Every selected row is checked, not just a single one, and rows whose lookup returns an
        // empty path are skipped.
        foreach (DataGridViewRow row in GridRequests.SelectedRows)
        {
            var id = RowId(row).ToString();
            var path = FormRequestViewEditController.Part_GetReleasedZipFile(id);
            if (path.Length > 0) keys.Add(new PartRequestKey(id, Form1Controller.GetCustomerReqNumberFromRow(row), path));
        }

        if (keys.Count == 0)
        {
            MessageBox.Show("None of the selected requests has a release file.", "Download releases", MessageBoxButtons.OK);
            return;
        }

        // CombineSelectedZipFiles receives the id, customer request number and path of each
        // release found, and the location it returns is shown.
        MessageBox.Show($"The releases were saved to {Form1Controller.CombineSelectedZipFiles(keys)}.",
            "Download releases", MessageBoxButtons.OK);
    }

    private void AddPartsFromFpxFile()
    {
        using var dialog = new OpenFileDialog { Filter = @"FPX (*.fpx)|*.fpx", InitialDirectory = Form1Controller.FpxDir };
        if (dialog.ShowDialog(this) != DialogResult.OK) return;
        bool added;
        try
        {
            added = FpxController.AddPartsFromFpxFile(dialog.FileName);
        }
        catch (Exception ex) when (ex is FileLoadException or ArgumentOutOfRangeException)
        {
            Log.Warn(ex.Message);
            added = false;
        }

        MessageBox.Show(added ? "The parts were added to the library." : "The parts could not be added to the library.",
            "Add parts from FPX file", MessageBoxButtons.OK);
    }

    private void LogOut()
    {
        // LoggedOut is set before Close so the caller sees it once the window has closed; the
        // profile and cookies are cleared afterwards.
        LoggedOut = true;
        Close();
        MainController.ClearUserProfile();
        HttpConnection.RemoveCookies();
    }
}
