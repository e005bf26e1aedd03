/*
 * Opens the main window under different logins and reads its request grid through two helpers that
 * turn rows and columns into lists. A missing cell value is read as an empty string. Each test
 * changes filter controls on the form and checks that the grid follows at once. Where data is
 * changed behind the form's back through REST calls, the test calls RefreshGrid before reading.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Data.Request;
using TELRERIX.Forms;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     The main window's grid of part requests, its filters, the timekeeping view and a status
///     update.
/// </summary>
public class GridTests
{
    private static List<DataGridViewRow> Rows(FormDesktop desktop)
    {
        return desktop.GridRequests.Rows.Cast<DataGridViewRow>().ToList();
    }

    private static List<string> Column(FormDesktop desktop, string name)
    {
        // Null cell values become empty strings, so the assertions compare strings only.
        return Rows(desktop).Select(r => r.Cells[name].Value?.ToString() ?? "").ToList();
    }

    [Fact]
    public void GridShowsFilteredRequestsSortedByPriorityWithShortDates()
    {
        Session.LogInAsAdmin();
        using var desktop = new FormDesktop();
        desktop.Show();
        // Unchecking open-only also lists released requests, which the later Released checks rely
        // on.
        desktop.CheckBoxOpenOnly.Checked = false;

        var columns = desktop.GridRequests.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).ToList();
        Assert.Equal(new[] { "Id", "Customer Request No.", "Program Name", "Priority", "Request Date", "SYM Required" },
            columns.Take(6));
        // Each priority label is mapped to its rank through OrderPriority, and the ranks must
        // already be in ascending order. Requiring more than three rows keeps the ordering check
        // meaningful.
        var ranks = Column(desktop, "Priority").Select(p => new RequestPriority().OrderPriority[p]).ToList();
        Assert.True(ranks.Count > 3);
        Assert.Equal(ranks.OrderBy(r => r), ranks);
        // Request dates must show as three two-digit groups separated by dashes.
        Assert.Matches(@"^\d\d-\d\d-\d\d$", Rows(desktop)[0].Cells["Request Date"].FormattedValue.ToString());
        Assert.Contains("Released", Column(desktop, "SYM Status"));

        // Checking open-only removes the released rows.
        desktop.CheckBoxOpenOnly.Checked = true;
        Assert.DoesNotContain("Released", Column(desktop, "SYM Status"));

        desktop.ComboBoxPriority.SelectedItem = "High";
        Assert.NotEmpty(Rows(desktop));
        Assert.All(Column(desktop, "Priority"), p => Assert.Equal("High", p));

        // Priority is set back to All first, so only the company filter narrows the rows, and that
        // choice is also published as CurrentCompany.
        desktop.ComboBoxPriority.SelectedItem = "All";
        desktop.ComboBoxCompany.SelectedItem = "Acme Robotics";
        Assert.Equal("Acme Robotics", FormDesktop.CurrentCompany);
        Assert.NotEmpty(Rows(desktop));
        Assert.All(Column(desktop, "Company"), c => Assert.Equal("Acme Robotics", c));
    }

    [Fact]
    public void CustomerKeepsTheirOwnCompany()
    {
        Assert.True(Session.LogIn("customer", "customer123"));
        using var desktop = new FormDesktop();
        desktop.Show();

        // For a customer the company combo is disabled and CurrentCompany is fixed to the
        // profile's company, so every row belongs to that company.
        Assert.False(desktop.ComboBoxCompany.Enabled);
        Assert.Equal(MainController.UserProfile.Company.Name, FormDesktop.CurrentCompany);
        Assert.All(Column(desktop, "Company"), c => Assert.Equal(FormDesktop.CurrentCompany, c));
    }

    [Fact]
    public void TimekeepingViewAddsTheHoursSpent()
    {
        Session.LogInAsAdmin();
        using var desktop = new FormDesktop();
        desktop.Show();

        // The timekeeping view appends four time columns at the end, while Id stays first.
        desktop.CheckBoxTimekeeping.Checked = true;

        var columns = desktop.GridRequests.Columns.Cast<DataGridViewColumn>().Select(c => c.Name).ToList();
        Assert.Equal(new[] { "SYM Time", "FP Time", "QC Time", "3D Time" }, columns.Skip(columns.Count - 4));
        Assert.Equal("Id", columns[0]);
        Assert.NotEmpty(Rows(desktop));
    }

    [Fact]
    public void StatusUpdateIsSeenInTheReloadedGrid()
    {
        Session.LogInAsAdmin();
        var id = Session.AddRequest("STATUS-TEST-1");
        using var desktop = new FormDesktop();
        desktop.Show();

        // The statuses change through REST calls, so RefreshGrid is needed before the open window
        // shows them. An unknown Id makes the call answer false.
        Assert.True(Form1Controller.RestUpdatePartRequestStatus(id, RequestStatusCodes.StatusHoldForInfo));
        Assert.True(Form1Controller.RestUpdatePartRequestFootprintStatus(id, RequestStatusCodes.StatusCancelled));
        desktop.RefreshGrid();

        var row = Rows(desktop).Single(r => r.Cells["Id"].Value.ToString() == id.ToString());
        Assert.Equal("Hold for Info", row.Cells["SYM Status"].Value);
        Assert.Equal("Cancelled", row.Cells["FP Status"].Value);
        Assert.False(Form1Controller.RestUpdatePartRequestStatus(999999, RequestStatusCodes.StatusHoldForInfo));
    }
}
