/*
 * Loads users and company names into an editable grid, records which rows the administrator
 * changes, and on Save sends each changed row back as a UserProfile through
 * FormUserProfileAdminController.UpdateUserDetails. Save and a confirmed Delete both end by
 * reloading the whole grid through LoadUsers, which also empties the set of changed rows. The
 * _loading flag keeps the grid's own filling from counting as edits.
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
///     Lets an administrator list the users, edit their details, role and lock, delete them and set
///     their passwords. Edited rows are sent when Save is pressed.
/// </summary>
public class FormUserProfileAdmin : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormUserProfileAdmin));

    /// <summary>
    /// The fixed role choices; LoadUsers adds any other role a user already has.
    /// </summary>
    private static readonly string[] Roles = { "Admin", "Cysavex", "CadParts", "Librarian", "Customer" };

    internal readonly DataGridView GridUsers = new()
    {
        Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = false,
        SelectionMode = DataGridViewSelectionMode.FullRowSelect, RowHeadersVisible = false,
        AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
    };

    internal readonly Button ButtonSave = new() { Text = "Save", AutoSize = true };
    internal readonly Button ButtonDelete = new() { Text = "Delete", AutoSize = true };
    internal readonly Button ButtonSetPassword = new() { Text = "Set password...", AutoSize = true };
    internal readonly Label LabelStatus = new() { AutoSize = true, Anchor = AnchorStyles.Left };

    private readonly DataGridViewComboBoxColumn _columnRole = new() { Name = "Role", HeaderText = "Role" };
    private readonly DataGridViewComboBoxColumn _columnCompany = new() { Name = "Company", HeaderText = "Company" };

    /// <summary>
    ///     Indexes of the rows edited since the last load.
    /// </summary>
    private readonly HashSet<int> _changedRows = new();

    /// <summary>
    /// True while LoadUsers fills the grid, so those value changes are not taken as edits.
    /// </summary>
    private bool _loading;

    public FormUserProfileAdmin()
    {
        Text = "TELRERIX - Users";
        StartPosition = FormStartPosition.CenterParent;
        ShowIcon = false;
        Width = 900;
        Height = 500;

        GridUsers.Columns.Add(new DataGridViewTextBoxColumn { Name = "Id", HeaderText = "Id", ReadOnly = true });
        GridUsers.Columns.Add(new DataGridViewTextBoxColumn
            { Name = "Username", HeaderText = "User name", ReadOnly = true });
        GridUsers.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Name" });
        GridUsers.Columns.Add(new DataGridViewTextBoxColumn { Name = "Email", HeaderText = "Email" });
        GridUsers.Columns.Add(_columnCompany);
        GridUsers.Columns.Add(new DataGridViewTextBoxColumn { Name = "Phone", HeaderText = "Phone" });
        GridUsers.Columns.Add(_columnRole);
        GridUsers.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Locked", HeaderText = "Locked" });
        GridUsers.CellValueChanged += (_, e) =>
        {
            if (!_loading && e.RowIndex >= 0) _changedRows.Add(e.RowIndex);
        };
        GridUsers.CurrentCellDirtyStateChanged += (_, _) =>
        {
            // A check box cell stays dirty until it is left; committing at once makes
            // CellValueChanged fire on the click itself.
            if (GridUsers.IsCurrentCellDirty && GridUsers.CurrentCell is DataGridViewCheckBoxCell)
                GridUsers.CommitEdit(DataGridViewDataErrorContexts.Commit);
        };
        // Handling DataError stops the grid's default error dialog, for example for a combo value
        // not among its column's items.
        GridUsers.DataError += (_, e) => e.ThrowException = false;

        var buttonClose = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
        CancelButton = buttonClose;
        ButtonSave.Click += ButtonSave_Click;
        ButtonDelete.Click += ButtonDelete_Click;
        ButtonSetPassword.Click += ButtonSetPassword_Click;

        var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[] { ButtonSave, ButtonDelete, ButtonSetPassword, buttonClose, LabelStatus });
        var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
        layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.Controls.Add(GridUsers, 0, 0);
        layout.Controls.Add(buttons, 0, 1);
        Controls.Add(layout);

        Load += (_, _) => LoadUsers();
    }

    /// <summary>
    ///     Fills the grid from the API and forgets the edited rows.
    /// </summary>
    private void LoadUsers()
    {
        // Reset in finally, so a failing call does not leave later edits untracked.
        _loading = true;
        try
        {
            var users = FormUserProfileAdminController.GetUserList();
            List<string> companies;
            try
            {
                // A failing company call is not fatal; the combo then offers only the companies
                // users already have.
                companies = FormCompaniesAdminController.GetAllCompaniesList().Select(c => c.Name).ToList();
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to load the company list: {ex.Message}");
                companies = new List<string>();
            }

            // A value missing from a combo column's items cannot be shown, so every value in use is added.
            SetItems(_columnCompany, companies.Concat(users.Select(u => u.Company.Name)));
            // A role outside Roles is still offered, so its cell can show it.
            SetItems(_columnRole, Roles.Concat(users.Select(u => u.PrimaryRole)));

            GridUsers.Rows.Clear();
            foreach (var user in users)
                GridUsers.Rows.Add(user.Id, user.AccountName, user.Name, user.Email, user.Company.Name ?? "",
                    user.PhoneNumber, user.PrimaryRole ?? "", user.IsAccountLocked);
            _changedRows.Clear();
        }
        finally
        {
            _loading = false;
        }
    }

    private static void SetItems(DataGridViewComboBoxColumn column, IEnumerable<string> values)
    {
        column.Items.Clear();
        // Nulls become "" and duplicates are dropped with a case-sensitive comparison. For
        // example, companies A and B plus user companies B and null give the items A, B and "".
        column.Items.AddRange(values.Select(v => v ?? "").Distinct().Cast<object>().ToArray());
    }

    private void ButtonSave_Click(object sender, EventArgs e)
    {
        // Commits the cell still being edited so that its row is added to the set before the set
        // is read.
        GridUsers.EndEdit();
        int saved = 0, failed = 0;
        foreach (var index in _changedRows.OrderBy(i => i))
        {
            var row = GridUsers.Rows[index];
            var user = new UserProfile
            {
                Id = Convert.ToInt32(row.Cells["Id"].Value),
                AccountName = Convert.ToString(row.Cells["Username"].Value),
                Name = Convert.ToString(row.Cells["Name"].Value),
                Email = Convert.ToString(row.Cells["Email"].Value),
                PhoneNumber = Convert.ToString(row.Cells["Phone"].Value),
                PrimaryRole = Convert.ToString(row.Cells["Role"].Value),
                IsAccountLocked = Convert.ToBoolean(row.Cells["Locked"].Value ?? false)
            };
            // Company is get-only on UserProfile, so only its Name is set, after construction.
            user.Company.Name = Convert.ToString(row.Cells["Company"].Value);
            try
            {
                // A false result and an exception both count as failed, and the loop goes on with
                // the next row.
                if (FormUserProfileAdminController.UpdateUserDetails(user)) saved++;
                else failed++;
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to save user #{user.Id}: {ex.Message}");
                failed++;
            }
        }

        // The reload shows the stored values, so edits of failed rows disappear from the grid. For
        // example, three edited rows with one refused end as "2 saved, 1 failed.".
        LoadUsers();
        LabelStatus.Text = $"{saved} saved, {failed} failed.";
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
        var row = GridUsers.CurrentRow;
        if (row == null) return;
        // Id and name are read before the reload replaces the rows, because the status message
        // needs them afterwards.
        var id = Convert.ToInt32(row.Cells["Id"].Value);
        var username = Convert.ToString(row.Cells["Username"].Value);
        if (MessageBox.Show(this, $"Delete the user '{username}'?", "Delete user", MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) != DialogResult.Yes) return;

        UserAccountController.DeleteUserById(id);
        LoadUsers();
        // DeleteUserById reports nothing, so the reloaded list tells whether the user is gone.
        LabelStatus.Text = GridUsers.Rows.Cast<DataGridViewRow>().Any(r => Convert.ToInt32(r.Cells["Id"].Value) == id)
            ? $"Unable to delete '{username}'."
            : $"Deleted '{username}'.";
    }

    private void ButtonSetPassword_Click(object sender, EventArgs e)
    {
        var row = GridUsers.CurrentRow;
        if (row == null) return;
        UserAccountController.ChangePasswordDialog(Convert.ToInt32(row.Cells["Id"].Value),
            Convert.ToString(row.Cells["Username"].Value));
    }
}
