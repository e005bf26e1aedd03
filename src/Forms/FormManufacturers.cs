/*
 * Edits the manufacturer list through ManufacturerController's static methods. Each command asks
 * the user, makes one Add, Update or Delete call and warns when it returns false. It then rebuilds
 * the list box from GetList with ShowList, selecting the name just added or renamed. The list box
 * holds Manufacturer objects shown by their Company, so the selected item gives back the id that
 * Update and Delete need.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data.Api;
using TELRERIX.Dialogs;
using log4net;

namespace TELRERIX.Forms;

/// <summary>
///     Lets an administrator list the manufacturers offered on the part request form, and add,
///     rename and delete them.
/// </summary>
public class FormManufacturers : Form
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FormManufacturers));

    /// <summary>
    /// DisplayMember shows each item's Company while SelectedItem stays the Manufacturer itself;
    /// with IntegralHeight off the box fills its layout cell exactly.
    /// </summary>
    internal readonly ListBox ListBoxManufacturers = new()
        { Dock = DockStyle.Fill, DisplayMember = nameof(Manufacturer.Company), IntegralHeight = false };

    internal readonly Button ButtonAdd = new() { Text = "Add...", AutoSize = true };
    internal readonly Button ButtonRename = new() { Text = "Rename...", AutoSize = true };
    internal readonly Button ButtonDelete = new() { Text = "Delete", AutoSize = true };

    public FormManufacturers()
    {
        Text = "TELRERIX - Manufacturers";
        StartPosition = FormStartPosition.CenterParent;
        ShowIcon = false;
        Width = 420;
        Height = 480;

        var buttonClose = new Button { Text = "Close", AutoSize = true, DialogResult = DialogResult.Cancel };
        CancelButton = buttonClose;
        ButtonAdd.Click += ButtonAdd_Click;
        ButtonRename.Click += ButtonRename_Click;
        ButtonDelete.Click += ButtonDelete_Click;

        var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill };
        buttons.Controls.AddRange(new Control[] { ButtonAdd, ButtonRename, ButtonDelete, buttonClose });
        var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2 };
        layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        layout.Controls.Add(ListBoxManufacturers, 0, 0);
        layout.Controls.Add(buttons, 0, 1);
        Controls.Add(layout);

        // Constructing the controller reloads the cached list from the API.
        Load += (_, _) =>
        {
            _ = new ManufacturerController();
            ShowList(null);
        };
    }

    /// <summary>
    ///     Fills the list from the controller's cached list, selecting the manufacturer named, if any.
    /// </summary>
    private void ShowList(string select)
    {
        // A null list shows as empty, and names are sorted ignoring case, so "acme" sits next to
        // "ACME".
        var list = (ManufacturerController.GetList() ?? new List<Manufacturer>())
            .OrderBy(m => m.Company, StringComparer.OrdinalIgnoreCase).ToList();
        // BeginUpdate and EndUpdate hold back repainting while the items are replaced.
        ListBoxManufacturers.BeginUpdate();
        ListBoxManufacturers.Items.Clear();
        ListBoxManufacturers.Items.AddRange(list.Cast<object>().ToArray());
        ListBoxManufacturers.EndUpdate();
        // The name is matched ignoring case; with no match the cleared list is left with nothing
        // selected.
        var index = list.FindIndex(m => string.Equals(m.Company, select, StringComparison.OrdinalIgnoreCase));
        if (index >= 0) ListBoxManufacturers.SelectedIndex = index;
    }

    private void ButtonAdd_Click(object sender, EventArgs e)
    {
        var name = InputDialog.Ask("Add manufacturer", "Manufacturer name:");
        // A cancelled or blank prompt ends here without an API call.
        if (string.IsNullOrEmpty(name)) return;
        if (!ManufacturerController.Add(name))
        {
            Log.Warn($"Unable to add the manufacturer '{name}'.");
            MessageBox.Show(this, $"Unable to add the manufacturer '{name}'.", Text, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        // The list is redrawn whether or not Add worked, and the typed name is selected if it
        // appears.
        ShowList(name);
    }

    private void ButtonRename_Click(object sender, EventArgs e)
    {
        if (ListBoxManufacturers.SelectedItem is not Manufacturer manufacturer) return;
        var name = InputDialog.Ask("Rename manufacturer", "Manufacturer name:", manufacturer.Company);
        // The unchanged check is case-sensitive, so changing only the case, such as "acme" to
        // "ACME", still calls Update.
        if (string.IsNullOrEmpty(name) || name == manufacturer.Company) return;
        if (!ManufacturerController.Update(manufacturer.Id, name))
        {
            Log.Warn($"Unable to rename the manufacturer #{manufacturer.Id} to '{name}'.");
            MessageBox.Show(this, $"Unable to rename '{manufacturer.Company}' to '{name}'.", Text,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // After a failed rename the old name is selected again.
            name = manufacturer.Company;
        }

        ShowList(name);
    }

    private void ButtonDelete_Click(object sender, EventArgs e)
    {
        if (ListBoxManufacturers.SelectedItem is not Manufacturer manufacturer) return;
        if (MessageBox.Show(this, $"Delete the manufacturer '{manufacturer.Company}'?", Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;
        if (!ManufacturerController.Delete(manufacturer.Id))
        {
            Log.Warn($"Unable to delete the manufacturer #{manufacturer.Id}.");
            MessageBox.Show(this, $"Unable to delete '{manufacturer.Company}'.", Text, MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        // Redrawn with no name to select, whether or not the delete worked.
        ShowList(null);
    }
}
