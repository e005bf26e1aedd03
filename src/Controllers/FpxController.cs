/*
 * Reads and writes FPX part files: tab-separated text with a header line starting with "FPX", a
 * line of column names, and one part on each following line. FpxToParts parses a file into Part
 * objects through ParseFpxLine, which matches fields to columns by name. AddPartsFromFpxFile saves
 * those parts to the library, and AddFpxFileToRequest sends the matching part's details as a
 * request update. ConvertPartToFpxFile works the other way: it builds one Part from the selected
 * grid row, fills it from the library when a complete entry exists, and writes it out with
 * ConvertPartToFpxFileString.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TELRERIX.Data;
using log4net;
using Newtonsoft.Json;

namespace TELRERIX.Controllers;

public static class FpxController
{
    private static readonly ILog Log = LogManager.GetLogger(typeof(FpxController));

    /// <summary>
    /// AddPartsFromFpxFile
    /// </summary>
    /// <param name="fpxFilename"></param>
    /// <returns></returns>
    public static bool AddPartsFromFpxFile(string fpxFilename)
    {

        // Errors reading the file, such as a missing header, propagate to the caller. A part
        // missing its data, type, physical description or footprint name is skipped with a warning
        // and does not change the result. The first save that fails returns false at once, and the
        // parts saved before it stay saved.
        var parts = FpxToParts(fpxFilename);
        foreach (Part part in parts)
        {
            if (string.IsNullOrEmpty(part.Data) ||
                string.IsNullOrEmpty(part.Type) ||
                string.IsNullOrEmpty(part.PhysicalDescription) ||
                string.IsNullOrEmpty(part.FootprintName))
            {
                // skip this line
                Log.Warn($"Unable to process one or more parts contained in file: {fpxFilename}");
                continue;
            }

            if (!LibraryPartController.Save(part)) return false;
        }
        return true;
    }

    /// <summary>
    /// Sends at most one update: the first part in the file whose part number equals the request's
    /// part number. If no part matches, nothing is sent. int.Parse throws FormatException for a
    /// non-numeric id.
    /// </summary>
    public static void AddFpxFileToRequest(string id, string fpxFilename)
    {
        var partNumber = PartRequestController.FindById(int.Parse(id));
        var parts = FpxToParts(fpxFilename);

        var descriptorUpdate = new List<Dictionary<string, string>>(parts.Count);
        void CollectPartDescriptor(Part part)
        {
            Dictionary<string, string> descriptor = new()
            {
                { "Id", id },
                { "ptCC", part.CaseCode },
                { "ptM", part.Manufacturer },
                { "ptPN", part.PartNumber }
            };

            descriptorUpdate.Add(descriptor);
        }
        parts.ForEach(CollectPartDescriptor);

        foreach (var descriptor in descriptorUpdate)
         {
            if (descriptor["ptPN"] == partNumber)
            {
                Log.Debug($"Found part number {partNumber} for request {id}");

                // For id "12" this gives {"Id":"12","ptCC":…,"ptM":…,"ptPN":…}, filled with the
                // part's case code, manufacturer and part number. The value returned by the update
                // is not checked.
                var jsonRequest = JsonConvert.SerializeObject(descriptor);
                Log.Info("Updating part request details on the server.");
                FormRequestViewEditController.RestUpdateRequest(jsonRequest);
                break;
            }

            Log.Debug("Skipping part number " + descriptor["ptPN"]);
        }
    }

    /// <summary>
    /// Works only with exactly one selected row. The row's id cell names the file, so id 42 writes
    /// 42.fpx inside Form1Controller.FpxDir, overwriting any file already there.
    /// </summary>
    public static bool ConvertPartToFpxFile(DataGridView dgvPartRequests)
    {
        Log.Info("Converting a part to an fpx file.");
        // A selection of zero rows or several rows returns false before any file is touched.
        if (dgvPartRequests.SelectedRows.Count != 1)
        {
            Log.Info("No rows selected");
            return false;
        }

        // Do not refactor outside method. Can lead to exception due to odd dependencies with context menu
        var fpxFilename = dgvPartRequests.SelectedRows[0].Cells["id"].Value + ".fpx";
        fpxFilename = Path.Combine(Form1Controller.FpxDir, fpxFilename);

        // There is no FPX file, so check if there is a part number in the selected row
        if (string.IsNullOrEmpty(fpxFilename))
        {
            // If not, then ask the user to provide one
            SaveFileDialog saveFileDialog = new()
            {
                Filter = @"FPX (*.fpx)|*.fpx",
                DefaultExt = "fpx",
                InitialDirectory = Form1Controller.FpxDir
            };
            var dialogResult = saveFileDialog.ShowDialog();
            if (dialogResult == DialogResult.OK)
            {
                fpxFilename = saveFileDialog.FileName;
            }
            else
            {
                return false;
            }
        }

        if (string.IsNullOrEmpty(fpxFilename))
        {
            Log.Warn("FPX file name is undefined. Cannot create FPX file.");
            return false;
        }

        using StreamWriter file = new(fpxFilename);
        {
            var row = dgvPartRequests.SelectedRows[0];
            Part part = new();
            foreach (DataGridViewCell cell in row.Cells)
            {
                // Cells are matched by column name through
                // DesktopController.PartReqColConverterInverted, which turns short keys such as
                // ptFN and ptCC into grid column names. A matched cell whose Value is null throws
                // NullReferenceException on ToString.
                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptFN"])
                {
                    // Footprint name
                    // No content but needs to be room for the column seperators
                    part.FootprintName = cell.Value.ToString();
                }

                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptCC"])
                {
                    // Case Code
                    part.CaseCode = cell.Value.ToString();
                }

                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptM"])
                {
                    // Manufacturer
                    part.Manufacturer = cell.Value.ToString();
                }

                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptPN"])
                {
                    // Part Number
                    part.PartNumber = cell.Value.ToString();
                }

                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptLD"])
                {
                    // Description
                    part.LogicalDescription = cell.Value.ToString();
                }

                if (cell.OwningColumn.Name == DesktopController.PartReqColConverterInverted["ptD"])
                {
                    // Data Sheet
                    part.Datasheet = cell.Value.ToString();
                }

                // The id column is matched by name regardless of case, so "Id" and "ID" both fill
                // part.id.
                if (cell.OwningColumn.Name.ToLower() == "id")
                {
                    part.id = cell.Value.ToString();
                }
            }

            if (!string.IsNullOrEmpty(part.PartNumber))
            {
                Log.Info($"Looking for existing part #{part.PartNumber}");
                // look for this part in the library
                var foundPart = MainController.GetPart(part.PartNumber);
                // The library entry replaces the grid values only when its type is neither empty
                // nor "0" and its data is not empty. In that case every copied field comes from
                // the library, empty ones included, and only part.id keeps the value from the
                // grid.
                if (foundPart != null)
                {
                    // copy all of the part information from the library file
                    Log.Info($"Populating part with data from library part #: {part.PartNumber}");
                    // don't use if these are empty or just "0"
                    if (!string.IsNullOrEmpty(foundPart.Type) && foundPart.Type != "0")
                    {
                        if (!string.IsNullOrEmpty(foundPart.Data))
                        {
                            part.Type = foundPart.Type;
                            part.Data = foundPart.Data;
                            part.FootprintName = foundPart.FootprintName;
                            part.PhysicalDescription = foundPart.PhysicalDescription;
                            part.CaseCode = foundPart.CaseCode;
                            part.Manufacturer = foundPart.Manufacturer;
                            part.PartNumber = foundPart.PartNumber;
                            part.LogicalDescription = foundPart.LogicalDescription;
                            part.Datasheet = foundPart.Datasheet;
                            part.Footprint = foundPart.Footprint;
                            part.SymbolName = foundPart.SymbolName;
                            part.PinNumbers = foundPart.PinNumbers;
                            part.MountingType = foundPart.MountingType;
                            part.PartStatus = foundPart.PartStatus;
                            part.FootprintDate = foundPart.FootprintDate;
                            part.PinQuality = foundPart.PinQuality;
                            part.Comments = foundPart.Comments;
                            part.StepFilename = foundPart.StepFilename;
                            // #47260 - add missing fields
                            part.QualificationLevel = foundPart.QualificationLevel;
                            part.Voltage = foundPart.Voltage;
                            part.Tolerance = foundPart.Tolerance;
                            part.Value = foundPart.Value;
                        }
                    }
                }
            }

            Log.Info("Writing FPX file to storage.");
            file.Write(ConvertPartToFpxFileString(part));
            // Closed before it is opened, so the program that opens it reads the whole file.
            file.Close();

            try
            {
                Log.Info("Opening File Manager process.");
                // Process.Start is given the file path. A failure here is only logged, and the
                // method still returns true because the file has already been written.
                System.Diagnostics.Process.Start(fpxFilename);
            }
            catch (Exception fileEx)
            {
                Log.Error($"Error encountered while saving FPX file. Message: {fileEx.Message}");
            }

            return true;
        }
    }

    /// <summary>
    /// Throws FileLoadException when the first line is missing or does not start with "FPX", or
    /// when there is no second line; StreamReader throws for a file that cannot be opened. The
    /// tab-separated names on the second line decide how every later line is read.
    /// </summary>
    private static List<Part> FpxToParts(string fpxFilename)
    {
        Log.Info($"Converting file '{fpxFilename}' to a part.");
        using var file = new StreamReader(fpxFilename);
        var headerText = file.ReadLine();
        if (headerText == null || !headerText.StartsWith("FPX"))
        {
            // throw an exception, as all else is meaningless
            Log.Error($"Header is missing in file: {fpxFilename}.");
            throw new FileLoadException("FPX header is missing");
        }

        // The version is the second space-separated word, so the header "FPX V2021 Component
        // Libfile" that ConvertPartToFpxFileString writes gives "V2021". A header with no space,
        // such as "FPX" alone, throws IndexOutOfRangeException here. The version is only logged.
        var fpxVersion = headerText.Split(' ')[1];
        Log.Info($"Loading a version {fpxVersion} fpx file.");

        var headerLine2 = file.ReadLine();
        if (headerLine2 == null)
        {
            // throw an exception, as all else is meaningless
            Log.Error($"Column metadata is missing in the file: {fpxFilename}.");
            throw new FileLoadException("FPX column metadata is missing");
        }

        var headerFields = headerLine2.Split('\t');
        var headerCount = headerFields.Length;
        Log.Info($"Found {headerCount} columns in the fpx file.");

        string dataLine;
        List<Part> fpxParts = new(1);
        // Reading stops at the end of the file. A final newline does not add an extra line,
        // because ReadLine returns null after the last one.
        while ((dataLine = file.ReadLine()) != null)
        {
            var dataFields = dataLine.Split('\t');
            // ParseFpxLine never returns null, so every data line, including a blank one, becomes
            // a part.
            var part = ParseFpxLine(headerFields, dataFields);
            if (part != null)
            {
                fpxParts.Add(part);
            }
        }
        return fpxParts;
    }

    /// <summary>
    /// Matches fields to headers by position without regard to case. A data line with fewer fields
    /// than headers throws ArgumentOutOfRangeException.
    /// </summary>
    private static Part ParseFpxLine(IReadOnlyList<string> headers, IReadOnlyList<string> data)
    {
        // Headers are upper-cased before matching, so "STEP File Name" matches "STEP FILE NAME".
        // Several spellings share one property: "Package Type" and "Type" fill Type, "Pin Quality"
        // and "Pin Quantity" fill PinQuality, and "Schematic Symbol" and "Symbol Name" fill
        // SymbolName, with the later column winning. Fields beyond the last header are ignored,
        // and an unknown header only logs a warning.
        Part retval = new();
        for (var i = 0; i < headers.Count; i++)
        {
            Log.Debug("Evaluating file column header '" + headers[i]);
            switch (headers[i].ToUpper())
            {
                case "TYPE":
                case "PACKAGE TYPE":
                    retval.Type = data[i];
                    break;
                case "DATA":
                case "FOOTPRINT DATA":
                    retval.Data = data[i];
                    break;
                case "FOOTPRINT":
                    retval.Footprint = data[i];
                    break;
                case "SCHEMATIC SYMBOL":
                    retval.SymbolName = data[i];
                    break;
                case "FOOTPRINT NAME":
                    retval.FootprintName = data[i];
                    break;
                case "PHYSICAL DESCRIPTION":
                    retval.PhysicalDescription = data[i];
                    break;
                case "CASE CODE":
                    retval.CaseCode = data[i];
                    break;
                case "MANUFACTURER":
                    retval.Manufacturer = data[i];
                    break;
                case "PART NUMBER":
                    retval.PartNumber = data[i];
                    break;
                case "LOGICAL DESCRIPTION":
                    retval.LogicalDescription = data[i];
                    break;
                case "DATASHEET":
                    retval.Datasheet = data[i];
                    break;
                case "SYMBOL NAME":
                    retval.SymbolName = data[i];
                    break;
                case "PIN NUMBERS":
                    retval.PinNumbers = data[i];
                    break;
                case "MOUNTING TYPE":
                    retval.MountingType = data[i];
                    break;
                case "PART STATUS":
                    retval.PartStatus = data[i];
                    break;
                case "FOOTPRINT DATE":
                    retval.FootprintDate = data[i];
                    break;
                case "PIN QUALITY":
                case "PIN QUANTITY":
                    retval.PinQuality = data[i];
                    break;
                case "COMMENTS":
                    retval.Comments = data[i];
                    break;
                case "STEP FILE NAME":
                    retval.StepFilename = data[i];
                    break;
                case "QUALIFICATION LEVEL":
                    retval.QualificationLevel = data[i];
                    break;
                case "VOLTAGE":
                    retval.Voltage = data[i];
                    break;
                case "TOLERANCE":
                    retval.Tolerance = data[i];
                    break;
                case "VALUE":
                    retval.Value = data[i];
                    break;
                case "ID":
                    retval.id = data[i];
                    break;
                default:
                    Log.Warn("Unknown column name in fpx file");
                    break;
            }
        }

        return retval;
    }

    /// <summary>
    /// Produces 22 column names but a 23-field data line, because part.id follows the last tab.
    /// When the file is read back, ParseFpxLine ignores that last field since it has no header.
    /// Null values concatenate as empty text, so the field count stays fixed. The two header lines
    /// end with "\n" and the data line has no line ending.
    /// </summary>
    private static string ConvertPartToFpxFileString(Part part)
    {
        StringBuilder content = new();
        content.Append("FPX V2021 Component Libfile\n");
        // The values below are appended in the same order as these names; moving one without the
        // other shifts the columns when the file is read back.
        string[] fields = {
            "Package Type", "Footprint Data", "Footprint", "Symbol Name", "Footprint Name", "Physical Description",
            "Case Code", "Manufacturer", "Part Number", "Logical Description", "Datasheet", "Pin Numbers",
            "Mounting Type", "Part Status", "Footprint Date", "Pin Quantity", "Comments", "STEP File Name",
            "Qualification Level", "Voltage", "Tolerance", "Value"
        };
        content.Append(string.Join("\t", fields));
        content.Append("\n");
        content.Append(part.Type + "\t");
        content.Append(part.Data + "\t");
        content.Append(part.Footprint + "\t");
        content.Append(part.SymbolName + "\t");
        content.Append(part.FootprintName + "\t");
        content.Append(part.PhysicalDescription + "\t");
        content.Append(part.CaseCode + "\t");
        content.Append(part.Manufacturer + "\t");
        content.Append(part.PartNumber + "\t");
        content.Append(part.LogicalDescription + "\t");
        content.Append(part.Datasheet + "\t");
        content.Append(part.PinNumbers + "\t");
        content.Append(part.MountingType + "\t");
        content.Append(part.PartStatus + "\t");
        content.Append(part.FootprintDate + "\t");
        content.Append(part.PinQuality + "\t");
        content.Append(part.Comments + "\t");
        content.Append(part.StepFilename + "\t");
        content.Append(part.QualificationLevel + "\t");
        content.Append(part.Voltage + "\t");
        content.Append(part.Tolerance + "\t");
        content.Append(part.Value + '\t');

        // this should be appended last
        content.Append(part.id ?? "");

        return content.ToString();
    }
}
