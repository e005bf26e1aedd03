/*
 * Keeps an editable grid of companies in step with the API. LoadCompanies rebuilds the rows and
 * clears _changedRows, and the CellValueChanged handler records each row the user edits unless
 * _loading shows the change comes from the reload. Save sends only the recorded rows, one
 * UpdateCompanyDetails call each, then reloads, so the stored indexes never outlive the rows they
 * point to. Add and Delete each make one controller call and then reload; Delete reads the
 * reloaded rows to tell whether it worked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Profile;
using log4net;

namespace TELRERIX.Forms;

/// <summary>
///     Lets an administrator list the companies, add them, rename them, hide them from the lists
///     (Active unchecked) and delete them. Edited rows are sent when Save is pressed.
/// </summary>
public class FormCompaniesAdmin : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormCompaniesAdmin));

    internal readonly DataGridView GridCompanies = new()
    {
        Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = false,
        SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
    };

    internal readonly TextBox TextBoxNewCompany = new() { Width = 200 };
    internal readonly CheckBox CheckBoxNewActive = new() { Text = "Active", Checked = true, AutoSize = true };
    internal readonly Button ButtonAdd = new() { Text = "Add", AutoSize = true };
    internal readonly Button ButtonSave = new() { Text = "Save", AutoSize = true };
    internal readonly Button ButtonDelete = new() { Text = "Delete", AutoSize = true };
    internal readonly Label LabelStatus = new() { AutoSize = true, Anchor = AnchorStyles.Left };

    /// <summary>
    ///     Indexes of the rows edited since the last load.
    /// </summary>
    private readonly HashSet<int> _changedRows = new();

    /// <summary>
    /// True while LoadCompanies fills the grid, so the rows it adds are not taken for user edits.
    /// </summary>
    private bool _loading;

    public FormCompaniesAdmin()
    {
        Text = "TELRERIX - Companies";
        StartPosition = FormStartPosition.CenterParent;
        ShowIcon = false;
        Width = 560;
        Height = 480;

        GridCompanies.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", HeaderText = "Id", ReadOnly = true });
        GridCompanies.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Name" });
        GridCompanies.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Active", HeaderText = "Active" });
        GridCompanies.CellValueChanged += (_, e) =>
        {
            // Header cells report a RowIndex of -1 and are ignored; the set keeps each row once
            // however many of its cells change.
            if (!_loading && e.RowIndex >= 0) _changedRows.Add(e.RowIndex);
        };
        GridCompanies.CurrentCellDirtyStateChanged += (_, _) =>
        {
            // A check box cell otherwise stays dirty until focus leaves it. Committing on the
            // click raises CellValueChanged at once, so a toggle followed straight by Save is
            // recorded.
            if (GridCompanies.IsCurrentCellDirty && GridCompanies.CurrentCell is DataGridViewCheckBoxCell)
                GridCompanies.CommitEdit(DataGridViewDataErrorContexts.Commit);
        };

        var buttonClose = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
        CancelButton = buttonClose;
        ButtonAdd.Click += ButtonAdd_Click;
        ButtonSave.Click += ButtonSave_Click;
        ButtonDelete.Click += ButtonDelete_Click;

        var addRow = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        addRow.Controls.AddRange(new Control[]
            { new Label { Text = "New company:", AutoSize = true, Anchor = AnchorStyles.Left }, TextBoxNewCompany, CheckBoxNewActive, ButtonAdd });
        var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[] { ButtonSave, ButtonDelete, buttonClose, LabelStatus });
        var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3 };
        // The grid row takes all spare height, while the add row and the button row take only what
        // they need.
        layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.Controls.Add(GridCompanies, 0, 0);
        layout.Controls.Add(addRow, 0, 1);
        layout.Controls.Add(buttons, 0, 2);
        Controls.Add(layout);

        // The list is read when the form is first shown, not in the constructor.
        Load += (_, _) => LoadCompanies();
    }

    /// <summary>
    ///     Fills the grid from the API and forgets the edited rows; false when the list could not be read.
    /// </summary>
    private bool LoadCompanies()
    {
        _loading = true;
        try
        {
            // If the API call fails the old rows are already gone. The grid keeps only the rows
            // added before the failure, and none when the call itself throws.
            GridCompanies.Rows.Clear();
            foreach (var company in FormCompaniesAdminController.GetAllCompaniesList())
                GridCompanies.Rows.Add(company.Id, company.Name, company.Active);
            return true;
        }
        catch (Exception ex)
        {
            Log.Error($"Unable to load the company list: {ex.Message}");
            LabelStatus.Text = "Unable to load the company list.";
            return false;
        }
        finally
        {
            // Edits are forgotten even when the reload fails, because the stored indexes would no
            // longer match the rows.
            _changedRows.Clear();
            _loading = false;
        }
    }

    private void ButtonAdd_Click(object sender, EventArgs e)
    {
        var name = TextBoxNewCompany.Text.Trim();
        if (name.Length == 0)
        {
            LabelStatus.Text = "Enter the name of the new company.";
            return;
        }

        var result = FormCompaniesAdminController.AddCompany(name, CheckBoxNewActive.Checked);
        // A null or empty reply is the only failure sign checked; the typed name stays in the box
        // so the user can try again.
        if (result == null || result.Count == 0)
        {
            LabelStatus.Text = $"Unable to add '{name}'.";
            return;
        }

        TextBoxNewCompany.Clear();
        // On success the box is cleared. When the reload fails, LoadCompanies' own message stays
        // in the status label instead of "Added".
        if (LoadCompanies()) LabelStatus.Text = $"Added '{name}'.";
    }

    private void ButtonSave_Click(object sender, EventArgs e)
    {
        // Ends an edit still in progress, so its CellValueChanged records the row before the loop
        // reads the set.
        GridCompanies.EndEdit();
        int saved = 0, failed = 0;
        // Rows are sent in grid order; after edits to rows 5 and 2, row 2 goes first.
        foreach (var index in _changedRows.OrderBy(i => i))
        {
            var row = GridCompanies.Rows[index];
            var company = new Company
            {
                Id = Convert.ToInt32(row.Cells["Id"].Value),
                Name = Convert.ToString(row.Cells["Name"].Value).Trim(),
                Active = Convert.ToBoolean(row.Cells["Active"].Value ?? false)
            };
            // Each row is tried on its own, so a thrown call counts as one failure and the
            // remaining rows are still sent; a false return is also a failure.
            try
            {
                if (FormCompaniesAdminController.UpdateCompanyDetails(company)) saved++;
                else failed++;
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to save company #{company.Id}: {ex.Message}");
                failed++;
            }
        }

        // The reload clears every recorded edit, failed rows included, so their unsaved values
        // give way to what the API lists. For example, four edits with one rejected shows "3
        // saved, 1 failed."
        var loaded = LoadCompanies();
        LabelStatus.Text = $"{saved} saved, {failed} failed." + (loaded ? "" : " Unable to reload the company list.");
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
        var row = GridCompanies.CurrentRow;
        // CurrentRow is null when the grid has no rows.
        if (row == null) return;
        var id = Convert.ToInt32(row.Cells["Id"].Value);
        var name = Convert.ToString(row.Cells["Name"].Value);
        if (MessageBox.Show(this, $"Delete the company '{name}'?", "Delete company", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes) return;

        FormCompaniesAdminController.DeleteCompanyById(id);
        // DeleteCompanyById reports nothing, so the reloaded list tells whether the company is gone.
        if (!LoadCompanies()) return;
        LabelStatus.Text = GridCompanies.Rows.Cast<DataGridViewRow>()
            .Any(r => Convert.ToInt32(r.Cells["Id"].Value) == id)
            ? $"Unable to delete '{name}'."
            : $"Deleted '{name}'.";
    }
}
