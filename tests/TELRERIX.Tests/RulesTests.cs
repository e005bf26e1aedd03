/*
 * Checks, without any server, the rules behind the request grid and the librarian's workflow: how
 * priority text sorts and maps to levels, how status codes map to and from their labels, which
 * status follows a check-in or check-out, and how grid date cells are shortened. Each fact builds
 * its inputs directly and asserts on return values or on the formatting event arguments the code
 * changes in place.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Data.Request;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     The rules under the grid and the librarian work: priorities, status codes, next states, dates.
/// </summary>
public class RulesTests
{
    [Fact]
    public void PriorityWrapperSortsByRankWhateverTheCase()
    {
        // The list literal turns each string into a PriorityWrapper implicitly, and OrderBy uses
        // its comparison, so mixed casing must still order by rank, highest first.
        var sorted = new List<PriorityWrapper> { "low", "HIGH", "Normal", "showstopper" }.OrderBy(p => p).ToList();

        // ToString gives the capitalised name, not the text that was passed in.
        Assert.Equal(new[] { "Showstopper", "High", "Normal", "Low" }, sorted.Select(p => p.ToString()));
        // An unrecognised name is expected to compare equal to Low rather than throw.
        Assert.Equal(0, new PriorityWrapper("Urgent").CompareTo(new PriorityWrapper("Low")));
    }

    [Fact]
    public void RequestPriorityReadsNamesAndFallsBackToNormal()
    {
        var priority = new RequestPriority();

        // Name lookup ignores case.
        Assert.Equal(RequestPriority.PriorityLevel.High, priority.ToLevel("high"));
        // Any unknown name falls back to Normal.
        Assert.Equal(RequestPriority.PriorityLevel.Normal, priority.ToLevel("someday"));
        Assert.Equal("Showstopper", priority.ToString(RequestPriority.PriorityLevel.Showstopper));
        // The order values are expected to be the consecutive ranks 1 to 4 in the dictionary's
        // enumeration order.
        Assert.Equal(new[] { 1, 2, 3, 4 }, priority.OrderPriority.Values);
    }

    [Fact]
    public void StatusCodesLookUpBothWays()
    {
        // Value lookup ignores case, so lower-case text still finds the key.
        Assert.Equal(RequestStatusCodes.StatusQcOk, RequestStatusCodes.GetKeyFromValue("qc - okay"));
        // GetKeyFromText matches a different, longer label than GetKeyFromValue does.
        Assert.Equal(RequestStatusCodes.StatusQcReady, RequestStatusCodes.GetKeyFromText("Ready for QC"));
        Assert.Equal("Released", RequestStatusCodes.GetValueFromKey(RequestStatusCodes.StatusReleased));
        // Misses return 0 for keys and an empty string for values, so callers must treat those as
        // not found.
        Assert.Equal(0, RequestStatusCodes.GetKeyFromValue("no such status"));
        Assert.Equal("", RequestStatusCodes.GetValueFromKey(99));
    }

    [Fact]
    public void NextCheckInAndCheckOutStates()
    {
        Assert.Equal(RequestStatusCodes.StatusQcReady, PartRequestController.GetNextCheckInState(RequestStatusCodes.StatusCheckedOut));
        Assert.Equal(RequestStatusCodes.StatusQcOk, PartRequestController.GetNextCheckInState(RequestStatusCodes.StatusQcReviewing));
        // -1 marks a status from which no check-in is possible.
        Assert.Equal(-1, PartRequestController.GetNextCheckInState(RequestStatusCodes.StatusRequested));

        Assert.Equal(RequestStatusCodes.StatusCheckedOut, PartRequestController.GetNextCheckoutState(RequestStatusCodes.StatusQcChangesRequired));
        Assert.Equal(RequestStatusCodes.StatusQcReviewing, PartRequestController.GetNextCheckoutState(RequestStatusCodes.StatusQcReady));
        Assert.Equal(RequestStatusCodes.StatusReleased, PartRequestController.GetNextCheckoutState(RequestStatusCodes.StatusQcOk));
        // A cancelled request stays cancelled instead of producing -1.
        Assert.Equal(RequestStatusCodes.StatusCancelled, PartRequestController.GetNextCheckoutState(RequestStatusCodes.StatusCancelled));
    }

    [Fact]
    public void ShortFormDateFormatShortensDatesAndLeavesOtherText()
    {
        // The cell arguments are built directly, so the static formatter runs without a grid or
        // form.
        var date = new DataGridViewCellFormattingEventArgs(0, 0, "2026-03-09 14:30:00", typeof(string), new DataGridViewCellStyle());
        var text = new DataGridViewCellFormattingEventArgs(0, 0, "not a date", typeof(string), new DataGridViewCellStyle());

        DesktopController.ShortFormDateFormat(date);
        DesktopController.ShortFormDateFormat(text);

        // The time is dropped and the year cut to two digits; FormattingApplied tells the grid to
        // use the new value.
        Assert.Equal("26-03-09", date.Value);
        Assert.True(date.FormattingApplied);
        // Text that does not parse as a date is left as it is and flagged unformatted, so the grid
        // keeps its default formatting.
        Assert.Equal("not a date", text.Value);
        Assert.False(text.FormattingApplied);
    }
}
