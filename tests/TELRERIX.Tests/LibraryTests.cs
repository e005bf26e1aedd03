/*
 * Exercises the library import paths and the released-parts check end to end. CSV text and FPX
 * files are written into new temp folders, passed to the import controllers, and the stored parts
 * are read back through MainController.GetPart. One test builds and uploads a release ZIP for a
 * new request, points FormReleasedParts at three empty folders, and clicks Check again after each
 * file it adds. The last test calls ReleasedRequestsController directly to show how ZIP entry
 * extensions become missing types and how those types are then looked up by file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;
using TELRERIX.Controllers;
using TELRERIX.Data;
using TELRERIX.Data.Api;
using TELRERIX.Forms;
using Xunit;

namespace TELRERIX.Tests;

/// <summary>
///     Importing library parts from CSV and FPX files, and checking released parts against the
///     local library folders.
/// </summary>
public class LibraryTests
{
    /// <summary>
    /// Returns a new, empty folder under the temp path. The GUID in N format (32 hex digits, no
    /// dashes) gives each call its own folder, so a test never sees files left by another test or
    /// run.
    /// </summary>
    private static string NewFolder()
    {
        var dir = Path.Combine(Path.GetTempPath(), "telrerix-lib-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>
    /// Writes the text to parts.&lt;extension&gt; inside its own new folder, so two files from one
    /// test never overwrite each other; the extension chosen matches the importer the test feeds.
    /// </summary>
    private static string WriteFile(string text, string extension)
    {
        var path = Path.Combine(NewFolder(), "parts." + extension);
        File.WriteAllText(path, text);
        return path;
    }

    [Fact]
    public void CsvImportMakesItsPartsFindableAndNeedsAPartNumberColumn()
    {
        Session.LogInAsAdmin();
        // Read back as FormUploadLibraryParts reads each queued file.
        var path = WriteFile("Part Number,Manufacturer,Case Code\nLIBT-CSV-1,Vishay,0603\nLIBT-CSV-404,Yageo,0805\n", "csv");
        using (var reader = new StreamReader(path))
            Assert.True(LibraryPartController.UploadCsvFile(reader.ReadToEnd()));

        // Each CSV row becomes a part keyed by its Part Number, and the headers Manufacturer and
        // Case Code fill the matching properties even though one header has a space.
        var first = MainController.GetPart("LIBT-CSV-1");
        Assert.Equal("Vishay", first.Manufacturer);
        Assert.Equal("0603", first.CaseCode);
        Assert.Equal("Yageo", MainController.GetPart("LIBT-CSV-404").Manufacturer);

        // Without a Part Number column the whole upload returns false; GetPart then returns null
        // for a number that was never imported.
        Assert.False(LibraryPartController.UploadCsvFile("Manufacturer,Case Code\nVishay,1206\n"));
        Assert.Null(MainController.GetPart("LIBT-CSV-3"));
    }

    [Fact]
    public void FpxFileAddsEveryCompletePartAndNeedsItsHeader()
    {
        Session.LogInAsAdmin();
        var path = WriteFile("FPX 2.0\n" +
                             "Type\tData\tFootprint Name\tPhysical Description\tPart Number\tManufacturer\n" +
                             "SMD\tRES0603\tRESC1608X55N\tChip resistor 0603\tLIBT-FPX-1\tVishay\n" +
                             "SMD\tCAP0805\tCAPC2012X125N\tChip capacitor 0805\tLIBT-FPX-2\tMurata\n" +
                             "SMD\t\tRESC1005X40N\tChip resistor 0402\tLIBT-FPX-3\tVishay\n", "fpx");

        // The file starts with an FPX header line followed by tab-separated column names.
        Assert.True(FpxController.AddPartsFromFpxFile(path));

        Assert.Equal("RESC1608X55N", MainController.GetPart("LIBT-FPX-1").FootprintName);
        var second = MainController.GetPart("LIBT-FPX-2");
        Assert.Equal("Murata", second.Manufacturer);
        Assert.Equal("Chip capacitor 0805", second.PhysicalDescription);
        // A line without Data is skipped.
        Assert.Null(MainController.GetPart("LIBT-FPX-3"));

        // The column names the program itself writes.
        var written = WriteFile("FPX V2021 Component Libfile\n" +
                                "Package Type\tFootprint Data\tFootprint Name\tPhysical Description\tPart Number\tPin Quantity\n" +
                                "SMD\tRES0402\tRESC1005X40N\tChip resistor 0402\tLIBT-FPX-5\t2\n" +
                                "SMD\tCAP0402\tCAPC1005X55N\tChip capacitor 0402\tLIBT-FPX-6\t2\n", "fpx");
        // This header uses Package Type and Footprint Data and has Pin Quantity instead of
        // Manufacturer, yet Footprint Name must still be read from its column.
        Assert.True(FpxController.AddPartsFromFpxFile(written));
        Assert.Equal("RESC1005X40N", MainController.GetPart("LIBT-FPX-5").FootprintName);
        Assert.Equal("CAPC1005X55N", MainController.GetPart("LIBT-FPX-6").FootprintName);

        var headerless = WriteFile("Type\tData\tFootprint Name\tPhysical Description\tPart Number\n" +
                                   "SMD\tRES0603\tRESC1608X55N\tChip resistor\tLIBT-FPX-4\n", "fpx");
        // A file whose first line is already the column header throws FileLoadException instead of
        // returning false, and its part is not stored.
        Assert.Throws<FileLoadException>(() => FpxController.AddPartsFromFpxFile(headerless));
        Assert.Null(MainController.GetPart("LIBT-FPX-4"));
    }

    [Fact]
    public void ReleasedPartsFormShowsWhatEachZipLacksAndWhetherTheFoldersHoldIt()
    {
        Session.LogInAsAdmin();
        // A release of our own whose ZIP holds only the footprint.
        var id = Session.AddRequest("LIBT-REL-1", "Murata");
        // The update returns an empty string on success. It sets the symbol name and footprint
        // name that the ZIP and the folders are later checked against.
        Assert.Equal("", FormRequestViewEditController.RestUpdateRequest(JsonConvert.SerializeObject(
            new Dictionary<string, string> { { "Id", id.ToString() }, { "LogicName", "LIBT_SYM" }, { "ptFN", "LIBT_FP" } })));
        var zipPath = Path.Combine(NewFolder(), "release.zip");
        // The ZIP holds one entry, LIBT_FP.PcbLib, so only the footprint is present. Both usings
        // close before the upload, which writes the whole archive to disk first.
        using (var zip = new ZipArchive(File.Create(zipPath), ZipArchiveMode.Create))
        using (var entry = new StreamWriter(zip.CreateEntry("LIBT_FP.PcbLib").Open()))
            entry.Write("footprint");
        // A return of 0 means the upload succeeded.
        Assert.Equal(0, RestEndpoints.UploadPartRequestReleaseZipFile(zipPath, id.ToString()));

        string footprints = NewFolder(), symbols = NewFolder(), steps = NewFolder();
        // Check reads the three folder paths from the text boxes, so they are set after Show and
        // before the first click.
        using var form = new FormReleasedParts();
        form.Show();
        form.TextBoxFootprintFolder.Text = footprints;
        form.TextBoxSymbolFolder.Text = symbols;
        form.TextBoxStepFolder.Text = steps;
        // Finds a grid row by its Id cell. Single fails the test if that id is missing or
        // repeated.
        DataGridViewRow Row(int key) =>
            form.GridReleases.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["Id"].Value.ToString() == key.ToString());

        form.ButtonCheck.PerformClick();

        // The row with Id 4 must already exist before the test, with a ZIP that holds footprint,
        // symbol and step.
        var seeded = Row(4);
        Assert.Equal("GRM188R71H104KA93D", seeded.Cells["PartNumber"].Value);
        Assert.Equal("CAPC1608X90N", seeded.Cells["FootprintName"].Value);
        Assert.Equal("CAP_NP", seeded.Cells["SymbolName"].Value);
        Assert.Equal("", seeded.Cells["MissingFromZip"].Value);
        // Nothing is missing from its ZIP, so there is nothing to look for locally.
        Assert.Equal(true, seeded.Cells["FoundLocally"].Value);
        // The footprint came in the ZIP, so symbol and step are listed as missing, and with empty
        // folders neither is found.
        Assert.Equal("symbol, step", Row(id).Cells["MissingFromZip"].Value);
        Assert.Equal(false, Row(id).Cells["FoundLocally"].Value);

        // The symbol file is named after LogicName with .SchLib. The step file is still absent, so
        // FoundLocally stays false: every missing type has to be found.
        File.WriteAllText(Path.Combine(symbols, "LIBT_SYM.SchLib"), "symbol");
        form.ButtonCheck.PerformClick();
        Assert.Equal(false, Row(id).Cells["FoundLocally"].Value);

        // The step file is looked up as Manufacturer_PartNumber.step. Once it exists, both missing
        // types are found.
        File.WriteAllText(Path.Combine(steps, "Murata_LIBT-REL-1.step"), "step");
        form.ButtonCheck.PerformClick();
        Assert.Equal(true, Row(id).Cells["FoundLocally"].Value);
        Assert.Equal(true, seeded.Cells["FoundLocally"].Value);
    }

    [Fact]
    public void MissingTypesComeFromTheExtensionsAndAreLookedUpByName()
    {
        string footprints = NewFolder(), symbols = NewFolder(), steps = NewFolder();
        // The folders are passed in the order footprint, symbol, step.
        var controller = new ReleasedRequestsController(footprints, symbols, steps);

        // Types come from the extensions, compared without regard to case: .PcbLib is a footprint,
        // .STP is a step, and a name such as readme is ignored. The missing types come back in
        // footprint, symbol, step order.
        Assert.Equal(new[] { "symbol" },
            controller.GetMissingFilenames(new ZipFilenames { List = new List<string> { "A.PcbLib", "readme", "B.STP" } }));
        // The flags of the previous list do not carry over.
        Assert.Equal(new[] { "footprint", "step" },
            controller.GetMissingFilenames(new ZipFilenames { List = new List<string> { "C.schlib" } }));

        var item = new ReleaseListItems { PartNumber = "PN1", Manufacturer = "Yageo", FootprintName = "FP1", SymbolName = "SYM1" };
        var missing = new List<string> { "footprint", "step" };
        // The result is true only when every listed type is found: the footprint as
        // FootprintName.pcblib and the step as Manufacturer_PartNumber.stp. Symbol is not in the
        // list, so it is never checked.
        Assert.False(controller.FindMissingFiles(item, missing));
        File.WriteAllText(Path.Combine(footprints, "FP1.pcblib"), "footprint");
        Assert.False(controller.FindMissingFiles(item, missing));
        File.WriteAllText(Path.Combine(steps, "Yageo_PN1.stp"), "step");
        Assert.True(controller.FindMissingFiles(item, missing));

        // A request without a footprint name is never found.
        item.FootprintName = "";
        // FP1.pcblib is still on disk, yet the empty name does not match it.
        Assert.False(controller.FindMissingFiles(item, missing));
    }
}
