/*
 * Runs the part-request paths through their real WinForms forms: a single request in
 * FormPartRequest, a bulk request built from selected desktop rows, a v2 status update from
 * FormRequestViewEdit, and a v4 edit in FormPartRequestEdit. Each test builds the payload the same
 * way the form's handler does, posts it through the matching controller, then refreshes the
 * FormDesktop grid and finds the row by part number. Part numbers carry a per-run Tag, so rows
 * stored by earlier runs do not match. Controls are found by name or by visible text, so renaming
 * a control breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using TELRERIX.Controllers;
using TELRERIX.Data.Api;
using TELRERIX.Data.Request;
using TELRERIX.Forms;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     A new part request through its form, a bulk request, a v2 update from the view form and a v4
///     edit, with the form template, the library lookup and the bulk rules under them.
/// </summary>
public class RequestTests
{
    /// <summary>
    /// Ticks modulo 100000000 keeps at most eight digits; for example, ticks ending in 12345678
    /// give REQ12345678. The field is static, so all tests in the class share one value for the
    /// run.
    /// </summary>
    private static readonly string Tag = "REQ" + DateTime.Now.Ticks % 100000000;

    /// <summary>
    /// Shows the desktop and selects the company. Later tests expect the grid rows and the
    /// submitted requests to carry this company.
    /// </summary>
    private static FormDesktop ShowDesktop()
    {
        Session.LogInAsAdmin();
        var desktop = new FormDesktop();
        desktop.Show();
        desktop.ComboBoxCompany.SelectedItem = "Acme Robotics";
        return desktop;
    }

    /// <summary>
    /// SingleOrDefault returns null when no row has the part number, which the refusal test relies
    /// on, and it throws if two rows share the number.
    /// </summary>
    private static DataGridViewRow Row(FormDesktop desktop, string partNumber)
    {
        return desktop.GridRequests.Rows.Cast<DataGridViewRow>()
            .SingleOrDefault(r => r.Cells["Part Number"].Value?.ToString() == partNumber);
    }

    /// <summary>
    /// Searches the whole control tree, and Single throws unless exactly one control has that name.
    /// </summary>
    private static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    /// <summary>
    /// Flattens all nested controls depth-first, each parent before its children, for controls that
    /// have no usable name.
    /// </summary>
    private static IEnumerable<Control> Descendants(Control parent)
    {
        return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
    }

    /// <summary>
    ///     The part request form as ProcessPartRequestFormResults makes it, pre-filled as from a row.
    /// </summary>
    private static FormPartRequest ShowPartRequest(string partNumber)
    {
        // The dictionary keys are the request fields the form fills in from; the first argument is
        // the company the form submits.
        var form = new FormPartRequest(MainController.UserProfile.Company.Name, new Dictionary<string, string>
        {
            { "Manufacturer", "Texas Instruments" }, { "PartNumber", partNumber }, { "PartDescription", "Regulator" },
            { "CaseCode", "TO-220" }, { "DatasheetUrl", "http://localhost/cadlib/datasheets/lm317t.pdf" }
        });
        form.Show();
        return form;
    }

    /// <summary>
    /// The checkbox and button are picked by their visible text, and only among the panel's direct
    /// children.
    /// </summary>
    private static void Check(Control panel, string text) => panel.Controls.OfType<CheckBox>().Single(c => c.Text == text).Checked = true;

    private static void Submit(Control panel) => panel.Controls.OfType<Button>().Single(b => b.Text == "Submit").PerformClick();

    [Fact]
    public void NewRequestFormIsSubmittedAndShownInTheGrid()
    {
        using var desktop = ShowDesktop();
        var partNumber = Tag + "-NEW";
        using var form = ShowPartRequest(partNumber);
        // The form's first control is the panel holding the generated fields. Field text boxes are
        // named after their label followed by Control.
        var panel = form.Controls[0];

        Assert.Equal(partNumber, Find<TextBox>(panel, "tbPartNumber").Text);
        Assert.Equal("TO-220", Find<TextBox>(panel, "Package/Case CodeControl").Text);
        Assert.Equal("Regulator", Find<TextBox>(panel, "Logical DescriptionControl").Text);
        Assert.Equal("http://localhost/cadlib/datasheets/lm317t.pdf", Find<TextBox>(panel, "Datasheet URLControl").Text);
        var manufacturer = Find<ComboBox>(panel, "Manufacturer");
        // SelectedIndex above 0 shows the prefilled manufacturer matched a list entry other than
        // the first one.
        Assert.True(manufacturer.SelectedIndex > 0);
        Assert.Equal("Texas Instruments", manufacturer.Text);

        Find<TextBox>(panel, "Project NameControl").Text = "Rover";
        Check(panel, "SCH Required");
        Submit(panel);

        // Submit sets DialogResult.OK and leaves the values in the static SubmittedValues, which
        // is the dictionary the caller posts.
        Assert.Equal(DialogResult.OK, form.DialogResult);
        var d = FormPartRequest.SubmittedValues;
        // Only SCH Required is checked, so the symbol status is Requested and the footprint status
        // is NotRequired; both are compared as the ToString of the status codes.
        Assert.Equal(RequestStatusCodes.StatusRequested.ToString(), d["Status"]);
        Assert.Equal(RequestStatusCodes.StatusNotRequired.ToString(), d["FootprintStatus"]);
        Assert.Equal("Acme Robotics", d["Company"]);
        Assert.True(PartRequestFormController.RestAddPartRequest(d));
        // The grid shows the status codes as text and the project name under Program Name.
        desktop.RefreshGrid();
        var row = Row(desktop, partNumber);
        Assert.NotNull(row);
        Assert.Equal("Texas Instruments", row.Cells["Manufacturer"].Value);
        Assert.Equal("Rover", row.Cells["Program Name"].Value);
        Assert.Equal("Requested", row.Cells["SYM Status"].Value);
        Assert.Equal("Not Required", row.Cells["FP Status"].Value);
        Assert.Equal("Acme Robotics", row.Cells["Company"].Value);
    }

    [Fact]
    public void LibraryLookupMarksOnlyExactLibraryPartsForReuse()
    {
        Session.LogInAsAdmin();
        using (var form = ShowPartRequest("LM317"))
        {
            var panel = form.Controls[0];
            var partNumber = Find<TextBox>(panel, "tbPartNumber");
            var project = Find<TextBox>(panel, "Project NameControl");
            // Moving focus into and then out of the part number box runs the library lookup. LM317
            // is not an exact library part, so the box stays white, while LM317T turns it light
            // green.
            partNumber.Focus();
            project.Focus();
            Assert.Equal(Color.White, partNumber.BackColor);

            partNumber.Text = "LM317T";
            partNumber.Focus();
            project.Focus();
            Assert.Equal(Color.LightGreen, partNumber.BackColor);
            // For a part found in the library, both required statuses are submitted as Reuse
            // instead of Requested.
            Check(panel, "SCH Required");
            Check(panel, "FP Required");
            Submit(panel);
            Assert.Equal(RequestStatusCodes.StatusReuse.ToString(), FormPartRequest.SubmittedValues["Status"]);
            Assert.Equal(RequestStatusCodes.StatusReuse.ToString(), FormPartRequest.SubmittedValues["FootprintStatus"]);
        }

        var parts = new[] { "LM317T", "LM317" }
            .Select(pn => new Dictionary<string, string> { { "ptPN", pn }, { "ptM", "Texas Instruments" } }).ToList();
        using var bulk = new FormBulkRequest(parts);
        bulk.Show();
        var grid = Find<DataGridView>(bulk, "dataGridView1");
        // The bulk form colours part number cells the same way: the exact match LM317T is green
        // and LM317 stays white.
        Assert.Equal(Color.LightGreen, grid.Rows[0].Cells["ptPN"].Style.BackColor);
        Assert.Equal(Color.White, grid.Rows[1].Cells["ptPN"].Style.BackColor);
    }

    [Fact]
    public void BulkRequestFromSelectedRowsIsSubmittedAndShownInTheGrid()
    {
        using var desktop = ShowDesktop();
        var source = Tag + "-SRC";
        Session.AddRequest(source);
        desktop.RefreshGrid();
        desktop.GridRequests.ClearSelection();
        Row(desktop, source).Selected = true;

        // The parts as BulkRequestFromSelected builds them from the selected rows.
        var fields = new RequestController().Forms.part;
        // Maps a database field name to its grid column name, or returns the field name itself
        // when no conversion exists.
        string Column(string dbName) => DesktopController.PartReqColConverterInverted.TryGetValue(dbName, out var n) ? n : dbName;
        // For each selected row, keeps only the fields whose column is in the grid and reads their
        // cell text, using an empty string for null cells.
        var parts = desktop.GridRequests.SelectedRows.Cast<DataGridViewRow>()
            .Select(row => fields.Where(f => desktop.GridRequests.Columns.Contains(Column(f.dbName)))
                .ToDictionary(f => f.dbName, f => row.Cells[Column(f.dbName)].Value?.ToString() ?? ""))
            .ToList();
        using var bulk = new FormBulkRequest(parts);
        bulk.Show();
        var grid = Find<DataGridView>(bulk, "dataGridView1");
        // The selected row appears first, with Priority High and both required boxes checked, and
        // the row after it is blank.
        Assert.Equal(source, grid.Rows[0].Cells["ptPN"].Value);
        Assert.Equal("Texas Instruments", grid.Rows[0].Cells["ptM"].Value);
        Assert.Equal("High", grid.Rows[0].Cells["Priority"].Value);
        Assert.Equal(true, grid.Rows[0].Cells["LogicRequired"].Value);
        Assert.Equal(true, grid.Rows[0].Cells["FootprintRequired"].Value);
        Assert.Null(grid.Rows[1].Cells["ptPN"].Value);

        // The rows as ButtonSubmit sends them.
        var names = new[] { Tag + "-B1", Tag + "-B2" };
        // Each payload row copies the source fields and then overrides the part number, contact,
        // company, origin and date, as ButtonSubmit does. FootprintRequired NO later shows in the
        // grid as Not Required.
        var payload = names.Select(pn => new Dictionary<string, string>(parts[0])
        {
            ["ptPN"] = pn, ["FootprintRequired"] = "NO", ["ContactName"] = MainController.UserProfile.Name,
            ["ContactEmail"] = MainController.UserProfile.Email, ["Company"] = FormDesktop.CurrentCompany,
            ["ReqOrigin"] = "CADQuest", ["ReqDate"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss")
        }).ToList();
        Assert.True(RequestController.SubmitBulkRequests(JsonConvert.SerializeObject(payload)));
        desktop.RefreshGrid();
        foreach (var row in names.Select(pn => Row(desktop, pn)))
        {
            Assert.NotNull(row);
            Assert.Equal("Requested", row.Cells["SYM Status"].Value);
            Assert.Equal("Not Required", row.Cells["FP Status"].Value);
            Assert.Equal("Acme Robotics", row.Cells["Company"].Value);
            Assert.Equal("CADQuest", row.Cells["Request Origin"].Value);
        }
    }

    [Fact]
    public void BatchGridSampleRowLeavesLaterRowsBlank()
    {
        using var grid = new DataGridView();
        var batch = new FormIntelAmlBatchController(grid);
        batch.InitGrid();
        batch.CreateFirstRow();
        batch.CreateFirstRow();
        grid.Rows.Add();

        // Calling CreateFirstRow twice gives two sample rows that both start with Item #. A row
        // the grid adds afterwards keeps a null first cell, and every row has the seven cells set
        // up by InitGrid.
        Assert.Equal(new object[] { "Item #", "Item #", null }, grid.Rows.Cast<DataGridViewRow>().Take(3).Select(r => r.Cells[0].Value));
        Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal(7, r.Cells.Count));
    }

    [Fact]
    public void BulkRowMissingARequiredFieldIsRefused()
    {
        using var desktop = ShowDesktop();
        Dictionary<string, string> Part(string pn, string mfg) => new()
        {
            { "ptPN", pn }, { "ptM", mfg }, { "LogicRequired", "YES" }, { "FootprintRequired", "NO" },
            { "Company", "Acme Robotics" }, { "ReqOrigin", "CADQuest" }
        };

        // A single row with an empty manufacturer refuses the whole batch, so the complete row
        // sent with it is not stored either.
        Assert.False(RequestController.SubmitBulkRequests(JsonConvert.SerializeObject(new[]
            { Part(Tag + "-OK", "Vishay"), Part(Tag + "-NOMFG", "") })));
        // An empty part number is refused in the same way.
        Assert.False(RequestController.SubmitBulkRequests(JsonConvert.SerializeObject(new[] { Part("", "Vishay") })));
        desktop.CheckBoxOpenOnly.Checked = false;
        Assert.Null(Row(desktop, Tag + "-OK"));
        Assert.Null(Row(desktop, Tag + "-NOMFG"));
    }

    [Fact]
    public void V2UpdateFromTheViewFormIsSeenInTheGrid()
    {
        using var desktop = ShowDesktop();
        var partNumber = Tag + "-V2";
        var id = Session.AddRequest(partNumber);
        desktop.RefreshGrid();
        var row = Row(desktop, partNumber);

        // The items as the double-click on a row builds them.
        var items = desktop.GridRequests.Columns.Cast<DataGridViewColumn>().Select(column => new RequestItem
        {
            dbName = DesktopController.PartReqColConverterInverted.FirstOrDefault(kv => kv.Value == column.Name).Key ?? column.Name,
            friendlyName = column.Name,
            Value = row.Cells[column.Index].Value?.ToString() ?? ""
        }).ToList();
        using var view = new FormRequestViewEdit(items, true, new LibrarianState(id));
        view.Show();
        // Only user controls bound to an item are kept. Title shows the friendly column name, here
        // SYM Status for the Status field.
        var controls = Descendants(view).OfType<RequestItemUC>().Where(u => u.RequestItem != null).ToList();
        var status = controls.Single(u => u.RequestItem.dbName == "Status");
        Assert.Equal("SYM Status", status.Title);
        var statusBox = Descendants(status).OfType<ComboBox>().Single();
        Assert.Equal("Requested", statusBox.Text);
        // Changing the status and the comments marks those two controls as changed and enables
        // Update.
        statusBox.Text = "Hold for Info";
        Descendants(controls.Single(u => u.RequestItem.dbName == "Comments")).OfType<TextBox>().Single().Text = "Wait for the datasheet";
        Assert.True(Find<Button>(view, "buttonUpdate").Enabled);

        // The payload as ButtonUpdate_Click sends it: Id, the changed items, status text as codes.
        var values = new Dictionary<string, string> { { "Id", id.ToString() } };
        controls.Where(u => u.IsChanged).ToList().ForEach(u => values.Add(u.RequestItem.dbName, u.Value));
        // The comparison is order-sensitive and checks that only Status and Comments count as
        // changed.
        Assert.Equal(new[] { "Id", "Status", "Comments" }, values.Keys);
        // The status text is sent back as its code, so Hold for Info becomes the ToString of its
        // key.
        values["Status"] = RequestStatusCodes.GetKeyFromValue(values["Status"]).ToString();
        Assert.Equal("", FormRequestViewEditController.RestUpdateRequest(JsonConvert.SerializeObject(values)));
        desktop.RefreshGrid();
        row = Row(desktop, partNumber);
        Assert.Equal("Hold for Info", row.Cells["SYM Status"].Value);
        Assert.Equal("Wait for the datasheet", row.Cells["Comments"].Value);

        // An Id that does not exist makes the update return a non-empty message instead of an
        // empty string.
        values["Id"] = "999999";
        Assert.NotEqual("", FormRequestViewEditController.RestUpdateRequest(JsonConvert.SerializeObject(values)));
    }

    [Fact]
    public void V4EditSavesAndReportsAnEmptyPartNumber()
    {
        Session.LogInAsAdmin();
        var partNumber = Tag + "-V4";
        var id = Session.AddRequest(partNumber);
        using var edit = new FormPartRequestEdit(id);
        edit.Show();
        var update = Find<Button>(edit, "btnUpdate");
        var priority = Find<ComboBox>(edit, "cmbPriority");
        var message = Find<Label>(edit, "lblMessage");
        Assert.Equal(partNumber, Find<TextBox>(edit, "txtPartNumber").Text);

        Find<TextBox>(edit, "TxtProgramName").Text = "Mars";
        priority.SelectedItem = "Low";
        // On success the label shows the confirmation, and GetRequest returns the new values under
        // camel-case keys.
        update.PerformClick();
        Assert.Equal("The request has been updated.", message.Text);
        var saved = PartRequestController.GetRequest(id);
        Assert.Equal("Mars", saved["projectName"]);
        Assert.Equal("Low", saved["priority"]);
        Assert.Equal(partNumber, saved["partNumber"]);

        Find<TextBox>(edit, "txtPartNumber").Text = "";
        priority.SelectedItem = "High";
        // With an empty part number the update is refused. The message names the field on a
        // crimson background, and the stored priority and part number stay as they were, so no
        // part of the edit is saved.
        update.PerformClick();
        Assert.Contains("partNumber", message.Text);
        Assert.Equal(Color.Crimson, message.BackColor);
        saved = PartRequestController.GetRequest(id);
        Assert.Equal("Low", saved["priority"]);
        Assert.Equal(partNumber, saved["partNumber"]);

        Find<TextBox>(edit, "txtPartNumber").Text = partNumber;
        // Once the part number is restored, the High priority set earlier is saved.
        update.PerformClick();
        Assert.Equal("High", PartRequestController.GetRequest(id)["priority"]);

        // A refused close (a required value is empty) must leave the form able to close later.
        var email = Find<TextBox>(edit, "TxtContactEmail");
        // Closing while the email is empty is refused and the form stays alive. The second close,
        // after the email is restored, must neither throw on the UI thread nor leave the form
        // undisposed.
        var savedEmail = email.Text;
        email.Text = "";
        edit.Close();
        Assert.False(edit.IsDisposed);
        email.Text = savedEmail;
        Exception closeError = null;
        // Application.ThreadException catches an exception raised while closing. The handler is
        // removed right after the close so it does not affect other tests.
        ThreadExceptionEventHandler onError = (_, e) => closeError = e.Exception;
        Application.ThreadException += onError;
        edit.Close();
        Application.ThreadException -= onError;
        Assert.Null(closeError);
        Assert.True(edit.IsDisposed);
    }
}
