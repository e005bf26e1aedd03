/*
 * Exercises the librarian workflow against the backend. It covers check out through the main
 * window's buttons, the librarian event routing and its refusals, and skeleton FPX creation. It
 * also covers release upload and download, combined release zips, and FPX import into a request.
 * Files go into a per-run temporary folder, and part numbers get a random suffix so new requests
 * do not clash. Select highlights grid rows by Id, and the selection drives the button labels and
 * menu enabling. FpxPartLine reads back the file written to FpxDir for a request. Ids 4 and 5 are
 * rows the tests expect to exist already.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using TELRERIX.Data.Request;
using TELRERIX.Forms;
using TELRERIX.Models;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     A librarian's symbol and footprint check out from the main window, the skeleton FPX, the
///     release uploads and downloads, and the combined download of releases.
/// </summary>
public class LibrarianTests
{
    /// <summary>
    /// One folder per test run, named with a GUID, so files from separate runs do not mix.
    /// </summary>
    private static readonly string TempDir = Path.Combine(Path.GetTempPath(), "lib-tests-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// The first eight hex characters of a GUID give each part number a random suffix, for example
    /// LIB-EVT-1a2b3c4d.
    /// </summary>
    private static string Unique(string area) => $"LIB-{area}-{Guid.NewGuid().ToString("N").Substring(0, 8)}";

    private static DataGridViewRow Select(FormDesktop desktop, params int[] ids)
    {
        // Clearing first makes the selection exactly the given Ids. The failure message includes
        // the company filter in effect, since that filter decides which rows are listed.
        desktop.GridRequests.ClearSelection();
        var rows = desktop.GridRequests.Rows.Cast<DataGridViewRow>()
            .Where(r => ids.Contains(int.Parse(r.Cells["Id"].Value.ToString()))).ToList();
        Assert.True(rows.Count == ids.Length, $"Not all of {string.Join(", ", ids)} are in the grid ({FormDesktop.CurrentCompany}).");
        rows.ForEach(r => r.Selected = true);
        // Returns the first matching row in grid order, which is not necessarily the first Id
        // passed.
        return rows[0];
    }

    private static string Write(string name, byte[] bytes)
    {
        Directory.CreateDirectory(TempDir);
        var path = Path.Combine(TempDir, name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    private static string WriteZip(string entryName, string text)
    {
        using var memory = new MemoryStream();
        // leaveOpen true keeps the MemoryStream usable after the archive is disposed. The archive
        // must be disposed before ToArray so its central directory is written.
        using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
        using (var writer = new StreamWriter(zip.CreateEntry(entryName).Open()))
            writer.Write(text);
        return Write(Guid.NewGuid().ToString("N") + ".zip", memory.ToArray());
    }

    private static string[] FpxPartLine(int id)
    {
        var path = Path.Combine(Form1Controller.FpxDir, id + ".fpx");
        Assert.True(File.Exists(path));
        var lines = File.ReadAllText(path).Split('\n');
        Assert.StartsWith("FPX ", lines[0]);
        return lines[2].Split('\t');
    }

    private static FormDesktop OpenDesktop()
    {
        var desktop = new FormDesktop();
        desktop.Show();
        // Open-only is cleared so requests in any status are listed.
        desktop.CheckBoxOpenOnly.Checked = false;
        return desktop;
    }

    [Fact]
    public void SymbolCheckOutButtonChecksOutToTheLibrarian()
    {
        // A customer sees the request, but both librarian buttons stay disabled.
        Assert.True(Session.LogIn("customer", "customer123"));
        var id = Session.AddRequest("LM317T");
        using (var customerDesktop = OpenDesktop())
        {
            Select(customerDesktop, id);
            Assert.False(customerDesktop.ButtonSymbol.Enabled);
            Assert.False(customerDesktop.ButtonFootprint.Enabled);
        }

        Assert.True(Session.LogIn("librarian", "librarian123"));
        using var desktop = OpenDesktop();
        Assert.NotEmpty(new LibrarianState(id).Datasheet); // else a MessageBox would follow

        Select(desktop, id);
        Assert.Equal("Symbol Check Out", desktop.ButtonSymbol.Text);
        // Checking out the symbol moves only the schematic side to checked out under the
        // librarian's name, and the footprint stays requested. Reselecting the row changes the
        // button label to check in.
        desktop.ButtonSymbol.PerformClick();

        var state = new LibrarianState(id);
        Assert.Equal(RequestStatusCodes.StatusCheckedOut, state.SchematicStatus);
        Assert.Equal("librarian", state.SchematicDesigner);
        Assert.Equal(RequestStatusCodes.StatusRequested, state.FootprintStatus);
        Select(desktop, id);
        Assert.Equal("Symbol Check In", desktop.ButtonSymbol.Text);
    }

    [Fact]
    public void FootprintCheckOutButtonWritesTheFpxFromTheLibraryPart()
    {
        Assert.True(Session.LogIn("librarian", "librarian123"));
        var id = Session.AddRequest("LM317T");
        // Any earlier FPX for this Id is deleted, so the file read below must come from this
        // click.
        File.Delete(Path.Combine(Form1Controller.FpxDir, id + ".fpx"));
        using var desktop = OpenDesktop();

        Select(desktop, id);
        Assert.Equal("Footprint Check Out", desktop.ButtonFootprint.Text);
        desktop.ButtonFootprint.PerformClick();

        var state = new LibrarianState(id);
        Assert.Equal(RequestStatusCodes.StatusCheckedOut, state.FootprintStatus);
        Assert.Equal("librarian", state.FootprintDesigner);
        Assert.Equal(RequestStatusCodes.StatusRequested, state.SchematicStatus);
        // The fields are the library part's data for this part number, and the request Id is the
        // last field.
        Assert.Equal(new[]
        {
            "IC", "3", "TO220-3", "REG_ADJ_3", "TO220-3_V", "TO-220, 3 leads, vertical", "TO-220", "Texas Instruments",
            "LM317T", "Adjustable positive voltage regulator, 1.5 A", "http://localhost/cadlib/datasheets/lm317t.pdf",
            "3", "Through Hole", "Active", "2025-01-15", "3", "", "Texas Instruments_LM317T.step", "Production", "40V",
            "", "", id.ToString()
        }, FpxPartLine(id));
    }

    [Fact]
    public void LibrarianEventsRefuseUnknownLabelsRequestsAndOtherLibrarians()
    {
        Assert.True(Session.LogIn("librarian", "librarian123"));
        var id = Session.AddRequest(Unique("EVT"));
        // The footprint is first checked out to another librarian, so the check in below can be
        // refused as a mismatch.
        PartRequestController.UpdateComponentCheckoutState(id, new ComponentUpdateModel
            { Component = "Footprint", Status = RequestStatusCodes.StatusCheckedOut, Librarian = "cadparts" });

        // Labels the events do not know return UnknownButtonLabel, and an unknown request returns
        // ApiError.
        Assert.Equal(DesktopController.DesktopErrors.UnknownButtonLabel, DesktopController.ProcessSchematicLibrarianEvent(id, "Reject"));
        Assert.Equal(DesktopController.DesktopErrors.UnknownButtonLabel,
            DesktopController.ProcessFootprintLibrarianEvent(id, "Reject", null));
        Assert.Equal(DesktopController.DesktopErrors.ApiError, DesktopController.ProcessSchematicLibrarianEvent(999999, "Release"));
        // Checked out by cadparts: the check in stops before the upload dialog.
        Assert.Equal(DesktopController.DesktopErrors.LibrarianMismatch,
            DesktopController.ProcessFootprintLibrarianEvent(id, "Check In", null));

        // None of the refused events changed the request: the symbol is still requested and the
        // footprint is still held by the other librarian.
        var state = new LibrarianState(id);
        Assert.Equal(RequestStatusCodes.StatusRequested, state.SchematicStatus);
        Assert.Equal("cadparts", state.FootprintDesigner);
    }

    [Fact]
    public void SkeletonFpxOnlyForARequestedFootprint()
    {
        Session.LogInAsAdmin();
        var partNumber = Unique("SKEL");
        var id = Session.AddRequest(partNumber);
        File.Delete(Path.Combine(Form1Controller.FpxDir, id + ".fpx"));
        using var desktop = OpenDesktop();
        var menu = ((ToolStripMenuItem)desktop.MainMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Requests"))
            .DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Create skeleton FPX");

        // Only a row whose footprint is still requested needs a skeleton FPX, and the menu item's
        // Enabled state follows the current selection.
        Assert.False(MainController.IsSkeletonFpxRequired(Select(desktop, 4))); // Released
        Assert.False(menu.Enabled);
        Assert.False(MainController.IsSkeletonFpxRequired(Select(desktop, 5))); // Not Required
        Assert.True(MainController.IsSkeletonFpxRequired(Select(desktop, id)));
        Assert.True(menu.Enabled);

        menu.PerformClick();
        var fields = FpxPartLine(id); // not in the library: from the grid row
        // Field 0 is left empty, and fields 6 to 9 carry the case, manufacturer, part number and
        // description taken from the grid row.
        Assert.Equal(new[] { "", "TO-220", "Texas Instruments", partNumber, "Test part" },
            new[] { fields[0], fields[6], fields[7], fields[8], fields[9] });
        Assert.Equal(id.ToString(), fields.Last());
    }

    [Fact]
    public void UploadedReleaseFilesAreReportedAndDownloadedUnchanged()
    {
        Session.LogInAsAdmin();
        var id = Session.AddRequest(Unique("UP")).ToString();
        var zip = WriteZip("part.SchLib", "symbol");
        var fpx = Write(id + ".fpx", Encoding.UTF8.GetBytes("FPX V2021\nPart Number\nLIB-UP\n"));
        // Both release flags are false before any upload.
        Assert.False(FormRequestViewEditController.Part_GetReleasedFileStatus(id));
        Assert.False(FormRequestViewEditController.Part_GetReleasedFileFpxStatus(id));

        // The upload calls return 0 on success.
        Assert.Equal(0, RestEndpoints.UploadPartRequestReleaseZipFile(zip, id));
        Assert.Equal(0, RestEndpoints.UploadPartRequestReleaseFpxFile(fpx, id));

        Assert.True(FormRequestViewEditController.Part_GetReleasedFileStatus(id));
        Assert.True(FormRequestViewEditController.Part_GetReleasedFileFpxStatus(id));
        var zipBack = Path.Combine(TempDir, "back.zip");
        var fpxBack = Path.Combine(TempDir, "back.fpx");
        // The downloads must match the uploaded bytes exactly. Given a folder,
        // Part_GetReleasedZipFile saves the file there as Release_<id>.zip and returns that path.
        Assert.True(FormRequestViewEditController.GetReleasedZipFile(id, zipBack));
        Assert.True(FormRequestViewEditController.GetReleasedFpxFile(id, fpxBack));
        Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(zipBack));
        Assert.Equal(File.ReadAllBytes(fpx), File.ReadAllBytes(fpxBack));
        Assert.Equal(Path.Combine(TempDir, $"Release_{id}.zip"), FormRequestViewEditController.Part_GetReleasedZipFile(id, TempDir));
        Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(TempDir, $"Release_{id}.zip")));
    }

    [Fact]
    public void UploadWithAWrongHashOrForAnUnknownRequestIsRefused()
    {
        Session.LogInAsAdmin();
        var id = Session.AddRequest(Unique("MD5")).ToString();
        var zip = WriteZip("part.SchLib", "symbol");

        // The upload as HttpIo.HttpPostFile sends it, but with a hash of other bytes.
        var request = (HttpWebRequest)CustomWebRequest.Create(RestConfig.TelrerixApiUrl + "/v2/requests/part/releaseFileUpload/" + id);
        request.Method = "POST";
        // The MD5Hash header holds a 32-digit hex value that does not match the body, so the reply
        // contains an error instead of the file being stored.
        request.Headers["MD5Hash"] = "0123456789abcdef0123456789abcdef";
        var bytes = File.ReadAllBytes(zip);
        using (var body = request.GetRequestStream()) body.Write(bytes, 0, bytes.Length);
        using (var response = request.GetResponse())
        using (var reader = new StreamReader(response.GetResponseStream()))
            Assert.Contains("error", reader.ReadToEnd());

        // Nothing was stored: the status is false, the download fails and the folder variant
        // returns an empty path. An unknown request Id gives a non-zero upload result.
        Assert.False(FormRequestViewEditController.Part_GetReleasedFileStatus(id));
        Assert.False(FormRequestViewEditController.GetReleasedZipFile(id, Path.Combine(TempDir, "none.zip")));
        Assert.Equal("", FormRequestViewEditController.Part_GetReleasedZipFile(id, TempDir));
        Assert.NotEqual(0, RestEndpoints.UploadPartRequestReleaseZipFile(zip, "999999"));

        // A folder dropped on the upload dialog is zipped and uploaded; a refused upload is an error.
        var folder = Directory.CreateDirectory(Path.Combine(TempDir, Unique("DROP"))).FullName;
        File.WriteAllText(Path.Combine(folder, "part.SchLib"), "symbol");
        // DropTarget lets the test call the form's drop handling directly, with no mouse involved.
        using var dialog = new DropTarget("999999");
        dialog.Drop(folder);
        Assert.Equal(FormUploadReleasedItems.ResultState.Error, dialog.Result);
    }

    /// <summary>
    /// Subclass that reaches the protected OnDragDrop. The request state is loaded from the Id
    /// string, which must parse as an int.
    /// </summary>
    private class DropTarget : FormUploadReleasedItems
    {
        public DropTarget(string id) : base(id, new LibrarianState(int.Parse(id))) { }

        /// <summary>
        /// Builds a FileDrop data object from the paths, with zero key state and coordinates and
        /// Copy as both the allowed and the chosen effect.
        /// </summary>
        public void Drop(params string[] paths) => OnDragDrop(new DragEventArgs(
            new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
    }

    [Fact]
    public void SelectedReleasesAreCombinedUnderTheirCustomerRequestNumbers()
    {
        Session.LogInAsAdmin();
        var id = Session.AddRequest(Unique("CMB"));
        var customerNumber = Unique("CRN");
        // RestUpdateRequest returns an empty string on success. The InternalPN set here becomes
        // the folder name inside the combined zip.
        Assert.Equal("", FormRequestViewEditController.RestUpdateRequest(JsonConvert.SerializeObject(
            new Dictionary<string, string> { { "Id", id.ToString() }, { "InternalPN", customerNumber } })));
        Assert.Equal(0, RestEndpoints.UploadPartRequestReleaseZipFile(WriteZip("sym/part.SchLib", "symbol"), id.ToString()));
        using var desktop = OpenDesktop();

        // Id 5 has no release, so its path is empty and it is skipped; the other two selected rows
        // become keys with their customer request numbers.
        Select(desktop, id, 4, 5); // 5 has no release
        var keys = new List<PartRequestKey>();
        foreach (DataGridViewRow row in desktop.GridRequests.SelectedRows)
        {
            var path = FormRequestViewEditController.Part_GetReleasedZipFile(row.Cells["Id"].Value.ToString());
            if (path.Length > 0) keys.Add(new PartRequestKey(row.Cells["Id"].Value.ToString(), Form1Controller.GetCustomerReqNumberFromRow(row), path));
        }

        // Each release's entries go under a folder named by its customer request number, and inner
        // paths such as sym/ are kept. The names are sorted ordinally, so the check does not
        // depend on entry order.
        using var archive = new ZipArchive(File.OpenRead(Form1Controller.CombineSelectedZipFiles(keys)));
        Assert.Equal(new[]
        {
            "BOR-7702/CAPC1608X90N.PcbLib", "BOR-7702/CAP_NP.SchLib", "BOR-7702/Murata_GRM188R71H104KA93D.step",
            customerNumber + "/sym/part.SchLib"
        }, archive.Entries.Select(e => e.FullName).OrderBy(n => n, StringComparer.Ordinal));
        using var reader = new StreamReader(archive.GetEntry(customerNumber + "/sym/part.SchLib").Open());
        // The entry's content must come through the combining unchanged.
        Assert.Equal("symbol", reader.ReadToEnd());
    }

    [Fact]
    public void FpxFileUpdatesTheRequestWithTheMatchingPartNumber()
    {
        Session.LogInAsAdmin();
        var partNumber = Unique("FPX");
        var id = Session.AddRequest(partNumber);
        var other = Session.AddRequest(Unique("FPX"));
        // The FPX lists a non-matching row first and then two rows for partNumber. Only the first
        // matching row is applied.
        var fpx = Write(Guid.NewGuid().ToString("N") + ".fpx", Encoding.UTF8.GetBytes(
            "FPX V2021\nPart Number\tManufacturer\tCase Code\nLIB-NONE\tNobody\tSOT-23\n" +
            $"{partNumber}\tMurata\tSOT-223\n{partNumber}\tVishay\tSOT-89\n"));

        FpxController.AddFpxFileToRequest(id.ToString(), fpx);
        // No row carries the other request's part number, so that request keeps its original case
        // code and manufacturer.
        FpxController.AddFpxFileToRequest(other.ToString(), fpx);

        var updated = PartRequestController.GetRequest(id);
        Assert.Equal(new[] { "SOT-223", "Murata" }, new[] { updated["caseCode"], updated["manufacturer"] });
        var unchanged = PartRequestController.GetRequest(other);
        Assert.Equal(new[] { "TO-220", "Texas Instruments" }, new[] { unchanged["caseCode"], unchanged["manufacturer"] });
    }
}
